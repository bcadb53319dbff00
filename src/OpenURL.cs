/*
 * Opens the serialized address through the system handler when the attached button is clicked; the
 * listener is registered in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class OpenURL : MonoBehaviour
{
    Button _button;
    [SerializeField] private string _url = "https://play.google.com/store/apps/developer?id=SampleStudio";

    private void Awake()
    {
        _button = GetComponent<Button> ();
        _button.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        Application.OpenURL(_url);
    }
}
