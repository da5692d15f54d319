// The start. The scripts are loaded by an engine that is not here, so this program does the
// engine's part and no more: it builds the prefabs a real bundle holds, puts the managers and the
// More Games button on scene objects, runs the frames and taps as a player would.
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The scene the game would have: the prefabs of the bundles and the scene objects that hold the
/// scripts.
/// </summary>
public static class Scene
{
	public const int YDeltaStep = 20;

	private static GameObject _eventSystemPrefab;
	private static GameObject _gameViewPrefab;

	/// <summary>
	/// The bundles' prefabs: CrossPromo and Ads, with the GameView box and the EventSystem they use.
	/// </summary>
	public static void RegisterPrefabs()
	{
		_eventSystemPrefab = new GameObject("EventSystem").MarkAsPrefab();
		_eventSystemPrefab.AddComponent<EventSystem>();

		_gameViewPrefab = new GameObject("GameView").MarkAsPrefab();
		RectTransform boxRect = _gameViewPrefab.AddComponent<Image>().rectTransform;
		boxRect.anchorMin = new Vector2(0, 1);
		boxRect.anchorMax = new Vector2(1, 1);
		_gameViewPrefab.AddComponent<GameBoxController>();
		var newBanner = new GameObject("NewBanner");
		newBanner.transform.parent = _gameViewPrefab.transform;
		newBanner.AddComponent<Image>();

		AssetBundle.RegisterPrefab("CrossPromo", bundle => CrossPromoPrefab(bundle.Load("cross_promo", typeof(TextAsset)) as TextAsset));
		AssetBundle.RegisterPrefab("Ads", bundle =>
		{
			GameObject window = Window("Ads");
			var content = new GameObject("Content");
			content.transform.parent = window.transform;
			AdsController controller = window.AddComponent<AdsController>();
			controller.Content = content.AddComponent<Image>();
			controller.Content.rectTransform.sizeDelta = new Vector2(Screen.width * 0.8f, Screen.height * 0.8f);
			controller.EventSystemPrefab = _eventSystemPrefab;
			return window;
		});
	}

	/// <summary>
	/// A screen-sized window whose Content root stretches over it, listing the games of metaAsset.
	/// </summary>
	public static GameObject CrossPromoPrefab(TextAsset metaAsset)
	{
		GameObject window = Window("CrossPromo");
		var content = new GameObject("Content");
		content.transform.parent = window.transform;
		RectTransform contentRect = content.AddComponent<RectTransform>();
		contentRect.anchorMin = Vector2.zero;
		contentRect.anchorMax = Vector2.one;
		CrossPromoController controller = window.AddComponent<CrossPromoController>();
		controller.MetaAsset = metaAsset;
		controller.EventSystemPrefab = _eventSystemPrefab;
		controller.GameViewPrefab = _gameViewPrefab;
		controller.ContentRoot = contentRect;
		Object.SetSerializedField(controller, "_yDeltaStep", YDeltaStep);
		return window;
	}

	private static GameObject Window(string name)
	{
		GameObject window = new GameObject(name).MarkAsPrefab();
		window.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
		return window;
	}

	/// <summary>
	/// The cross-promotion manager and the More Games button with its prize marker; the button is
	/// woken once its field is set, as a scene loads.
	/// </summary>
	public static MoreGamesButton StartCrossPromo(string metaUrl, string currentAppId)
	{
		CrossPromoManager manager = new GameObject("CrossPromoManager").AddComponent<CrossPromoManager>();
		manager.CurrentAppId = currentAppId;
		manager.CrossPromoMetaUrlAndroid = metaUrl;

		var buttonObject = new GameObject("MoreGamesButton");
		buttonObject.SetActive(false);
		var prize = new GameObject("Prize");
		prize.transform.parent = buttonObject.transform;
		MoreGamesButton button = buttonObject.AddComponent<MoreGamesButton>();
		button.FirstClickPrizeObject = prize;
		buttonObject.SetActive(true);
		return button;
	}

	public static void StartAds(string metaUrl)
	{
		new GameObject("AdsManager").AddComponent<AdsManager>().AdsMetaUrlAndroid = metaUrl;
	}

	/// <summary>
	/// Runs frames of 1/60 s, in real time, until done or the time limit; returns done.
	/// </summary>
	public static bool RunFramesUntil(Func<bool> done, double seconds)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!done() && clock.Elapsed.TotalSeconds < seconds)
		{
			MonoBehaviour.RunFrame(1 / 60f);
			Thread.Sleep(10);
		}
		return done();
	}

	/// <summary>
	/// Reads a private field, to print what a box or an ad stands for.
	/// </summary>
	public static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}
}

public static class Program
{
	private const double ReadyTimeLimit = 15;

	public static int Main(string[] args)
	{
		if (args.Length < 3)
		{
			Console.WriteLine("usage: dotnet run --project example -- CROSS_PROMO_META_URL ADS_META_URL CURRENT_APP_ID [WIDTHxHEIGHT]");
			return 2;
		}
		if (args.Length > 3)
		{
			string[] size = args[3].Split('x');
			Screen.width = int.Parse(size[0]);
			Screen.height = int.Parse(size[1]);
		}

		bool crossPromoReady = false;
		bool adsReady = false;
		CrossPromoManager.OnCrossPromoReady += () => crossPromoReady = true;
		AdsManager.OnAdsReady += () => adsReady = true;
		Scene.RegisterPrefabs();
		MoreGamesButton button = Scene.StartCrossPromo(args[0], args[2]);
		Scene.StartAds(args[1]);
		if (!Scene.RunFramesUntil(() => crossPromoReady && adsReady, ReadyTimeLimit))
		{
			Console.WriteLine("Not ready after " + ReadyTimeLimit + " s:" + (crossPromoReady ? "" : " cross promo from " + args[0] + ";") + (adsReady ? "" : " ads from " + args[1] + ";"));
			return 1;
		}

		Console.WriteLine("NotVisitedGamesCount: " + CrossPromoManager.NotVisitedGamesCount);
		Console.WriteLine("HasNewGames: " + CrossPromoManager.HasNewGames);
		Console.WriteLine("HasAdsToShow: " + AdsManager.HasAdsToShow);

		button.OnPressed();
		CrossPromoController window = Object.FindObjectOfType<CrossPromoController>();
		GameBoxController[] boxes = window.ContentRoot.GetComponentsInChildren<GameBoxController>();
		foreach (GameBoxController box in boxes)
		{
			var rect = (RectTransform)box.transform;
			Image image = box.GetComponent<Image>();
			Console.WriteLine("Box " + Scene.Field<AppCrossPromoMeta>(box, "_meta").AppId + ": sprite " + (image.sprite == null ? "none" : image.sprite.name)
				+ ", position " + rect.anchoredPosition + ", size " + rect.rect.width + "x" + rect.rect.height + ", tint " + image.color
				+ ", NEW " + (box.transform.FindChild("NewBanner").gameObject.activeSelf ? "shown" : "hidden"));
		}
		if (boxes.Length > 0)
			boxes[0].OnClick();

		AdsManager.ShowAds();
		AdsController ad = Object.FindObjectOfType<AdsController>();
		if (ad == null)
		{
			Console.WriteLine("No ad shown");
		}
		else
		{
			AdsCrossPromoMeta meta = Scene.Field<AdsCrossPromoMeta>(ad, "_meta");
			Console.WriteLine("Ad " + meta.AppId + ": sprite " + ad.Content.sprite.name + ", size " + ad.Content.rectTransform.sizeDelta);
			ad.OnClickedAds();
			Console.WriteLine("Ad " + meta.AppId + " visits: " + meta.VisitsCount);
		}

		Console.WriteLine("URLs opened: " + string.Join(", ", Application.OpenedUrls));
		Console.WriteLine("Flurry events: " + string.Join(", ", FlurryAgent.Instance.Events));
		Console.WriteLine("SessionM actions: " + string.Join(", ", SessionM.GetInstance().Actions));
		return 0;
	}
}
