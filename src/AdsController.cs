/*
 * Shows one cross-promo ad. Show stores the meta, adds an EventSystem when the scene has none,
 * puts the provider's sprite into Content and resizes Content to the sprite's aspect ratio. A
 * click counts a visit, opens the store URL and destroys the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsController : BaseCrossPromoWindow
{
	public Image Content;
	private AdsCrossPromoMeta _meta;

  	public void Show(AdsCrossPromoMeta meta, ISpritesProvider provider)
  	{
    	Initialize(meta, provider);
  	}

	/// <summary>
	/// A null meta returns before anything is set, so _meta stays unset and Content keeps its
	/// prefab sprite.
	/// </summary>
	private void Initialize(AdsCrossPromoMeta meta, ISpritesProvider provider)
	{
		if (meta == null)
			return;

		_meta = meta;
		AddEventSystemIfNeed();
		BuildLayout(meta, provider);
	}

	/// <summary>
	/// In portrait the height of Content stays and its width is derived; in landscape the width
	/// stays and its height is derived. A 200x100 sprite (ratio 2) with a height of 300 gets a
	/// width of 600.
	/// </summary>
	private void BuildLayout(AdsCrossPromoMeta meta, ISpritesProvider provider)
	{
		Sprite image = provider.GetImage(meta.Image);

		Content.sprite = image;

		bool isVertical = Screen.height>Screen.width;
		float aspectRatio = image.rect.width/image.rect.height;

		if (isVertical)
		{
			Debug.Log("sprite w = "+image.rect.width+" h = "+image.rect.height+" m = "+aspectRatio);
			Debug.Log("obj w = "+Content.rectTransform.rect.width+" h = "+Content.rectTransform.rect.height);
			Debug.Log("canvas w = "+GetComponent<RectTransform>().sizeDelta.x+" h = "+GetComponent<RectTransform>().sizeDelta.y);
			Debug.Log("set w = "+Content.rectTransform.sizeDelta.y*aspectRatio+" h = "+Content.rectTransform.sizeDelta.y);
			Content.rectTransform.sizeDelta = new Vector2(Content.rectTransform.sizeDelta.y*aspectRatio,Content.rectTransform.sizeDelta.y);			
		}
		else
		{
			Content.rectTransform.sizeDelta = new Vector2(Content.rectTransform.sizeDelta.x, Content.rectTransform.sizeDelta.x/aspectRatio);
		}
	}

	public void OnClickedAds()
	{
		// The count is stored in PlayerPrefs, so it changes this ad's future Weight and marks it
		// as visited.
		_meta.VisitsCount++;
		Application.OpenURL(_meta.MarketUrl);
		Close();
	}
}
