/*
 * Base for the promo windows: it adds UI input when the scene has none and destroys the window's
 * object on Close.
 */
using UnityEngine;

public class BaseCrossPromoWindow : MonoBehaviour
{
	public TextAsset MetaAsset;
	public GameObject EventSystemPrefab;

	protected void AddEventSystemIfNeed()
	{
		if (FindObjectOfType<UnityEngine.EventSystems.EventSystem>() == null)
		{
			GameObject eventSystem = Instantiate(EventSystemPrefab) as GameObject;
			// Parenting ties the EventSystem's lifetime to this window.
			eventSystem.transform.parent = transform;
		}
	}

	public void Close()
	{
  		Destroy(gameObject);
	}
}
