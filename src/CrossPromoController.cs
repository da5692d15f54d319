/*
 * Builds the cross-promo list from the window's own MetaAsset JSON. It parses the apps, sorts
 * them, and stacks one GameBoxController box per app under ContentRoot, skipping the current app.
 * Then it grows ContentRoot to fit the stack.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CrossPromoController : BaseCrossPromoWindow
{
	public GameObject GameViewPrefab;
	public Transform ContentRoot;

	[SerializeField] int _yDeltaStep;

	private CrossPromoMeta _meta;
	private string _currentAppId;

  	public void Show(string currentAppId, ISpritesProvider provider)
  	{
    	Initialize(provider, currentAppId);
  	}

  	protected void Start()
  	{
    
  	}

	private void Initialize(ISpritesProvider provider, string currentAppId = null)
	{
		// Once _meta is set, a second Show on the same window does nothing.
		if (_meta!=null)
			return;

		_currentAppId = currentAppId;
		AddEventSystemIfNeed();
		InitMeta();
		BuildLayout(provider);
	}

	private void InitMeta()
	{
		_meta = new CrossPromoMeta(JSON.JsonDecode(MetaAsset.text) as Hashtable);
		_meta.Applications.Sort(CompareMetas);
	}

	/// <summary>
	/// Unvisited apps come first, then new ones, then higher Priority. This works because false
	/// sorts before true and the last two comparisons put meta2 before meta1. An unvisited app with
	/// priority 1 comes before a visited app with priority 9.
	/// </summary>
	private int CompareMetas(AppCrossPromoMeta meta1, AppCrossPromoMeta meta2)
	{
		if (meta1.IsAlreadyVisited==meta2.IsAlreadyVisited)
		{
			if (meta1.IsNew == meta2.IsNew)
				return meta2.Priority.CompareTo(meta1.Priority);
			return meta2.IsNew.CompareTo(meta1.IsNew);
		}
		return meta1.IsAlreadyVisited.CompareTo(meta2.IsAlreadyVisited);
	}

	private void BuildLayout(ISpritesProvider provider)
	{
		int yOffset = -_yDeltaStep;

		foreach(var meta in _meta.Applications)
		{
			if(meta.AppId == _currentAppId)
				continue;
			GameObject boxGO = Instantiate(GameViewPrefab) as GameObject;
			boxGO.transform.parent = ContentRoot;

			RectTransform boxRectTransform = boxGO.GetComponent<RectTransform>();
			// The first offsets set a 30-unit margin on each side, so rect.width reads the real
			// width. The height is then a fifth of it: 500 wide gives 100 high.
			boxRectTransform.offsetMin = new Vector2(30, 0);
			boxRectTransform.offsetMax = new Vector2(-30, 300);
			boxRectTransform.localScale = Vector3.one;
			float height = boxRectTransform.rect.width/5;
			boxRectTransform.offsetMax = new Vector2(-30, height);

			GameBoxController controller = boxGO.GetComponent<GameBoxController>();
			controller.Init(provider, meta);

			// Each box is centred below the running offset. With _yDeltaStep 20 and height 100,
			// the first centre is at -70 and yOffset becomes -140.
			boxRectTransform.anchoredPosition = new Vector2(0,yOffset-height/2);
			yOffset -= _yDeltaStep+(int)height;
		}

		RectTransform contentRectTransform = ContentRoot.GetComponent<RectTransform>();
		// When the stack reaches below the content's height, offsetMin is lowered so the content
		// covers the whole stack.
		if (yOffset + contentRectTransform.rect.height < 0)
			contentRectTransform.offsetMin = new Vector2(0, yOffset + contentRectTransform.rect.height);
	}
}
