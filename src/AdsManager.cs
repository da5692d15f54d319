/*
 * Downloads ad metadata and an asset bundle, then shows weighted random ads from it. Start
 * requests the meta JSON. Its callback picks the portrait or landscape bundle URL and queues the
 * bundle download, and that callback stores the bundle and raises OnAdsReady. Until then IsReady
 * is false and GetMeta returns null; after that, the "ads" text asset is parsed once and cached.
 * ShowAds picks an index, creates the "Ads" prefab from the bundle and passes it the chosen meta,
 * with this object as the sprite provider.
 */
using UnityEngine;
using System;
using System.Collections;
using DevToDev;
using System.Collections.Generic;

public class AdsManager : SingletonGameObject, ISpritesProvider
{
	public static event Action OnAdsReady;

	private static AdsManager _instance;

	private AssetBundle _adsBundle;
	
	public string AdsMetaUrlIos;
	public string AdsMetaUrlAndroid;

	/// <summary>
	/// Returns the Android field; AdsMetaUrlIos is not read here.
	/// </summary>
	private string GetAdsMetaUrl()
	{
		return AdsMetaUrlAndroid;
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
			return _instance._adsBundle!=null;
		}
	}
	
	public static void ShowAds(bool force = false)
	{
		var metaList = GetMeta();
		// IsReady is tested first, so the null metaList from a bundle that has not loaded is never
		// dereferenced.
		if (!IsReady || metaList.Ads.Count<=0)
		{
			Debug.LogWarning("Ads not available now!");
			return;
		}
		int adsIndexToShow = GetAdsIndexToShow(force);
		if (adsIndexToShow<0)
			return;
		GameObject prefab = _instance._adsBundle.Load("Ads", typeof(GameObject)) as GameObject;
		GameObject adsGmObj = Instantiate(prefab) as GameObject;
		AdsController controller = adsGmObj.GetComponent<AdsController>();
		
		controller.Show(metaList.Ads[adsIndexToShow], GetSpritesProvider);
	}

	public static bool HasAdsToShow
	{
		get
		{
			AdsMeta meta = GetMeta();
			if (meta == null)
				return false;
			
			foreach (var adsMeta in meta.Ads)
			{
				if (!adsMeta.IsAlreadyVisited || adsMeta.ShowAfterClick)
					return true;
			}
			return false;
		}
	}

	/// <summary>
	/// With force, every ad is a candidate; otherwise only ads that are unvisited or have
	/// ShowAfterClick. Weights 3 and 5 give a sum of 8 and a random value from 0 to 7: 0 to 2 picks
	/// the first ad and 3 to 7 the second. If all weights are 0, no value is below the sum and -1
	/// is returned. Reads _meta directly, which ShowAds has already filled through GetMeta.
	/// </summary>
	private static int GetAdsIndexToShow(bool force)
	{
		List<AdsCrossPromoMeta> adsList = force ? _meta.Ads : _meta.Ads.FindAll(meta=> !meta.IsAlreadyVisited || meta.ShowAfterClick);
		if (adsList.Count<=0)
			return -1;

		int weightSum = 0;
		foreach (var adsMeta in adsList)
		{
			weightSum += adsMeta.Weight;
		}
		
		int randvalue = UnityEngine.Random.Range(0, weightSum);
		weightSum = 0;
		foreach (var adsMeta in adsList)
		{
			weightSum += adsMeta.Weight;
			if (randvalue<weightSum)
				return adsMeta.Index;
		}

		return -1;
	}

	private static AdsMeta _meta;
	private static void InitMeta()
	{
		if (!IsReady)
			return;

		TextAsset asset = _instance._adsBundle.Load("ads", typeof(TextAsset)) as TextAsset;
		_meta = new AdsMeta(JSON.JsonDecode(asset.text) as Hashtable);
	}

	private static AdsMeta GetMeta()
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
		return _instance._adsBundle.Load(name, typeof(Sprite)) as Sprite;
	}

	private void Awake()
	{
		// Only the first instance becomes _instance, and the static members use it.
		if (_instance == null)
		{
			_instance = this;
		}
		
		base.Awake();
	}

	private void Start()
	{
		string metaUrl = GetAdsMetaUrl();
		// An empty URL skips the download, so IsReady stays false.
		if (!string.IsNullOrEmpty(metaUrl))
			TaskManager.Instance.AddTask(new WWWLoaderTask(metaUrl), 0, OnMetaDownloaded, TaskManager.TimeoutMode.Unscaled);
	}
	
	private void OnMetaDownloaded(ITask task)
	{
		// Any parse or load error is swallowed here and in OnBundleDownloaded, and ads then stay
		// unavailable without a message.
		try
		{
			Hashtable json = (JSON.JsonDecode((task as WWWLoaderTask).Text) as Hashtable);
			BandleMeta meta = new BandleMeta(json, true);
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
			_adsBundle = (task as AssetBundleLoaderTask).Bundle;
			if (OnAdsReady!=null)
				OnAdsReady();
		}
		catch (Exception)
		{
		}
	}
}
