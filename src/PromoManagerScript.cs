/*
 * Fetches a promo when the device is online. The first request returns text holding an image URL
 * and a store URL separated by a comma. The image is downloaded, made into a sprite and the panel
 * is shown. Clicking the promo opens the store URL and hides the panel, closing only hides it, and
 * both report to analytics.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PromoManagerScript : MonoBehaviour
{

    private const string ServerUrl = "http://promo.example";

    private string _imageURL;
    private string _storeUrl;

    public GameObject PromoPanel;
    public Image PromoImage;

    void Start()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(DownloadList());
        }
    }

    IEnumerator DownloadList()
    {
        var www = new WWW(ServerUrl);
        yield return www;

        var listContent = www.text;

        var indexOfDivider = listContent.IndexOf(",");
        // Text with no comma ends the coroutine quietly and no promo is shown.
        if (indexOfDivider < 0)
        {
            yield break;
        }

        _imageURL = listContent.Remove(indexOfDivider);
        // Everything after the first comma becomes the store URL: "a.png,b" gives "a.png" and "b".
        _storeUrl = listContent.Substring(indexOfDivider + 1);

        StartCoroutine(DownloadImage(_imageURL));
    }

    IEnumerator DownloadImage(string imageUrl)
    {
        var www = new WWW(imageUrl);
        yield return www;

        var texture = www.texture;
        var loadedTexture = new Texture2D(texture.width, texture.height, TextureFormat.DXT1, false);
        Destroy(texture);

        www.LoadImageIntoTexture(loadedTexture);
        www.Dispose();

        // The pivot is at the centre, and SetNativeSize sizes the image to the sprite's pixel
        // dimensions.
        PromoImage.sprite = Sprite.Create(loadedTexture, new Rect(0.0f, 0.0f, loadedTexture.width, loadedTexture.height), new Vector2(0.5f, 0.5f));
        PromoImage.SetNativeSize();

        ShowPromo();
    }

    public void OnClickPromo()
    {
        Application.OpenURL(_storeUrl);
        PromoPanel.SetActive(false);
        AnalyticManager.Instance.PromoClick();
    }

    public void ShowPromo()
    {
        PromoPanel.SetActive(true);
    }

    public void ClosePromo()
    {
        PromoPanel.SetActive(false);
        AnalyticManager.Instance.PromoClose();
    }
}
