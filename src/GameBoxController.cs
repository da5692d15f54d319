/*
 * One app box in the promo list. Init shows the app's banner sprite, greys the box if the app was
 * visited, and shows the NewBanner child only for new apps. A click marks the app visited, opens
 * its store page, greys the box and logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameBoxController : MonoBehaviour 
{
	private AppCrossPromoMeta _meta;

	public void OnClick()
	{
		// Stores the visit in PlayerPrefs before the URL opens.
		_meta.IsAlreadyVisited = true;
		Application.OpenURL(_meta.MarketUrl);
		SetActivated();

		FlurryAgent.Instance.logEvent("cross_promo_app", new System.Collections.Generic.Dictionary<string, string>{{"app_id", _meta.AppId}});
	}

	public void Init(ISpritesProvider provider, AppCrossPromoMeta meta)
	{
		_meta = meta;
		Sprite image = provider.GetImage(meta.BannerImage);

		if (meta.IsAlreadyVisited)
		{
			SetActivated();	
		}
		GetComponent<Image>().sprite = image;

		Transform banner = transform.FindChild("NewBanner");
		if (banner != null)
		{
			GameObject bannerGO = banner.gameObject;
			bannerGO.SetActive(meta.IsNew);
			if(meta.IsNew)
			{
				RectTransform rt = bannerGO.GetComponent<RectTransform>();
				rt.anchoredPosition = new Vector2(54, -58);
			}
		}
	}

	public void SetActivated()
	{
		// Greys the box to 0.85 at 70 percent opacity.
		GetComponent<Image>().color = new Color(0.85f,0.85f,0.85f,0.7f);
	}
}
