/*
 * Opens a web page with Application.OpenURL, using either the serialized url field or an address
 * passed in, for use from UI buttons.
 */
using UnityEngine;

public class OpenPrivacyUrl : MonoBehaviour
{
    [SerializeField] private string url = "https://evteza.example/privacy-policy.html";

    public void OpenUrl()
    {
        Application.OpenURL(url);
    }
    public void OpenUrl(string _url)
    {
        Application.OpenURL(_url);
    }
}
