using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour
{

    void Start()
    {
    }

    void Update()
    {
    }
}
