/*
 * Replaces the sibling Text's content at Start with the localized string for textKey.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocaLabel : MonoBehaviour {

    public string textKey;
    Text text;

    void Start ()
    {
        text = GetComponent<Text> ();
        text.text = Localization.getText (textKey);
    }
}
