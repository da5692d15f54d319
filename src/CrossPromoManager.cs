/*
 * Downloads cross-promo metadata and an asset bundle, then opens the promo window from that bundle
 * and reports counts about the promoted apps. Start requests the meta JSON. Its callback queues
 * the bundle download, and that callback stores the bundle and raises OnCrossPromoReady. The
 * "cross_promo" text asset in the bundle is parsed once, on first use after the bundle arrives;
 * before that, the counts return 0 and false. Visited state lives in PlayerPrefs, so clicks in a
 * window built from other meta objects still show up here.
 */
using UnityEngine;
using System;
using System.Collections;
using DevToDev;

public class CrossPromoManager : SingletonGameObject, ISpritesProvider
{
	public static event Action OnCrossPromoReady;

	private static CrossPromoManager _instance;

	private AssetBundle _crossPromoBundle;

	public string CurrentAppId;
	public string CrossPromoMetaUrlIos;
	public string CrossPromoMetaUrlAndroid;

	/// <summary>
	/// Returns the Android field; CrossPromoMetaUrlIos is not read here.
	/// </summary>
	private string GetCrossPromoMetaUrl()
	{
		return CrossPromoMetaUrlAndroid;
	}

	public static ISpritesProvider GetSpritesProvider
	{
		get
		{
			return _instance;
		}
	}

	public static bool IsReady
	{
		get
		{
			return _instance._crossPromoBundle!=null;
		}
	}
	
	public static void ShowCrossPromo()
	{
		if (!IsReady)
		{
			Debug.LogWarning("Cross promo not available now!");
			return;
		}
		GameObject prefab = _instance._crossPromoBundle.Load("CrossPromo", typeof(GameObject)) as GameObject;
		GameObject crossPromoGmObj = Instantiate(prefab) as GameObject;
		CrossPromoController controller = crossPromoGmObj.GetComponent<CrossPromoController>();
		
		// Passing CurrentAppId makes the window leave out this app's own entry.
		controller.Show(_instance.CurrentAppId, GetSpritesProvider);
	}

	/// <summary>
	/// Counts every unvisited app, including CurrentAppId if it is in the list.
	/// </summary>
	public static int NotVisitedGamesCount
	{
		get
		{
			CrossPromoMeta meta = GetMeta();
			int notVisitedCount = 0;
			if (meta == null)
				return 0;

			foreach (var appMeta in meta.Applications)
			{
				if (!appMeta.IsAlreadyVisited)
					notVisitedCount++;
			}
			return notVisitedCount;
		}
	}

	public static bool HasNewGames
	{
		get
		{
			CrossPromoMeta meta = GetMeta();
			if (meta == null)
				return false;
			
			foreach (var appMeta in meta.Applications)
			{
				if (appMeta.IsNew)
					return true;
			}
			return false;
		}
	}
	
	private static CrossPromoMeta _meta;
	private static void InitMeta()
	{
		if (!IsReady)
			return;

		TextAsset asset = _instance._crossPromoBundle.Load("cross_promo", typeof(TextAsset)) as TextAsset;
		_meta = new CrossPromoMeta(JSON.JsonDecode(asset.text) as Hashtable);
	}

	private static CrossPromoMeta GetMeta()
	{
		if (_meta==null)
			InitMeta();
		return _meta;
	}

	public Sprite GetImage (string name)
	{
		if (!IsReady)
		{
			return null;
		}
		return _instance._crossPromoBundle.Load(name, typeof(Sprite)) as Sprite;
	}

	private void Awake()
	{
		// Only the first instance becomes _instance, which all the static members use.
		if (_instance == null)
		{
			_instance = this;
		}
		
		base.Awake();
	}

	private void Start()
	{
		string metaUrl = GetCrossPromoMetaUrl();
		// An empty URL skips the download, so IsReady stays false.
		if (!string.IsNullOrEmpty(metaUrl))
			TaskManager.Instance.AddTask(new WWWLoaderTask(metaUrl), 0, OnMetaDownloaded, TaskManager.TimeoutMode.Unscaled);
	}
	
	private void OnMetaDownloaded(ITask task)
	{
		// Errors in either callback are swallowed, and the cross promo then stays unavailable
		// without a message.
		try
		{
			Hashtable json = (JSON.JsonDecode((task as WWWLoaderTask).Text) as Hashtable);
			// Unlike the ads bundle, this reads a single bundle_url with no orientation choice.
			BandleMeta meta = new BandleMeta(json);
			TaskManager.Instance.AddTask(new AssetBundleLoaderTask(meta.BundleUrl, meta.BundleVersion), 0, OnBundleDownloaded, TaskManager.TimeoutMode.Unscaled);
		}
		catch (Exception)
		{
		}		
	}
	
	private void OnBundleDownloaded(ITask task)
	{
		try
		{
			_crossPromoBundle = (task as AssetBundleLoaderTask).Bundle;
			if (OnCrossPromoReady!=null)
				OnCrossPromoReady();
		}
		catch (Exception)
		{
		}
	}
}
