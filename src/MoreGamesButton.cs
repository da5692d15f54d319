/*
 * Opens the cross promo, and shows a first-click prize object until the button has been pressed
 * once. That first press is remembered in PlayerPrefs.
 */
using UnityEngine;

public class MoreGamesButton : MonoBehaviour 
{
	private const string FirstCrossPromoClickKey = "FirstCrossPromoClickKey";

	public GameObject FirstClickPrizeObject;
	
	public bool IsAlreadyOpened
	{
		get
		{
			return PlayerPrefs.HasKey(FirstCrossPromoClickKey);
		}
		set
		{
			if (value)
				PlayerPrefs.SetInt(FirstCrossPromoClickKey, 1);
			else
				PlayerPrefs.DeleteKey(FirstCrossPromoClickKey);
			PlayerPrefs.Save();
		}
	}
	
	void Awake () 
	{
		if (FirstClickPrizeObject != null)
			FirstClickPrizeObject.SetActive(!IsAlreadyOpened);
	}
	
	public void OnPressed()
	{
		CrossPromoManager.ShowCrossPromo();
		
		// The flag is set after ShowCrossPromo returns, whether or not the window opened. The
		// press is then logged to two analytics services.
		IsAlreadyOpened = true;
		
		if (FirstClickPrizeObject != null)
			FirstClickPrizeObject.SetActive(false);
		
		FlurryAgent.Instance.logEvent("cross_promo_clicked");
		SessionM.GetInstance().LogAction("cross_promo_opened");
	}
}
