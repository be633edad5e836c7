/*
 * Shows pages of the guidelines document as images. Each page is stored as a Resources text asset
 * whose bytes are decoded into a new texture. The left and right buttons step one page from the
 * current one. The current page changes only after a successful load, so stepping past either end
 * logs a message and leaves the view as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class RamoweWytyczne : Singleton<RamoweWytyczne>
{
	/// <summary>
	/// Format template; the page number, padded to three digits, replaces {0}.
	/// </summary>
	public string fileName = "RamoweWytyczne/2014_08_26_Ramowe-page-{0}";
    public RectTransform ramoweWytyczneView;
    public Image image;
    public Button leftButton;
    public Button rightButton;

    private Texture2D texture;
    private int currentPage;
    
    private void Awake()
    {
        // Calls the Singleton Awake explicitly so that this object is registered as the instance.
        base.Awake();
        leftButton.onClick.AddListener(() => {
            DisplayPage(currentPage - 1);
        });
        rightButton.onClick.AddListener(() => {
            DisplayPage(currentPage + 1);
        });
    }

    public void DisplayPage(int pageNr)
    {
		// Page 7 loads ".../2014_08_26_Ramowe-page-007". Pages above 999 keep all their digits.
		var textAsset = Resources.Load<TextAsset>(string.Format(fileName, pageNr.ToString("000")));
        if (textAsset == null)
        {
            Debug.Log("TextAsset not found: " + string.Format(fileName, pageNr.ToString("000")));
            return;
        }

        if (texture != null)
        {
            // The previous page's texture is destroyed before a new one is made, so textures do
            // not pile up.
            Destroy(texture);
        }

        // The 2×2 size is a placeholder; LoadImage resizes the texture to the decoded image.
        texture = new Texture2D(2, 2);

        if (!texture.LoadImage(textAsset.bytes))
        {
            Debug.Log("TextAsset is invalid: " + string.Format(fileName, pageNr.ToString("000")));
            return;
        }

        // Covers the whole texture, with the pivot at its centre.
        Sprite sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        ramoweWytyczneView.gameObject.SetActive(true);
        image.preserveAspect = true;
        image.sprite = sprite;
        currentPage = pageNr;
    }
}
