/*
 * Holds one ad entry parsed from a JSON table, plus a visit count per app that is kept in
 * PlayerPrefs. The count sets the visited flag and also scales the ad's weight by a factor once
 * for each visit.
 */
using System.Collections;
using System;
using UnityEngine;

public class AdsCrossPromoMeta
{
	private const string AdsVisitsCountKeyPrefix = "AdsVisitsCount_";

	public string AppId;
	public string MarketUrl;
	public string Image;

	private int _weight;
	private int _index;
	public bool ShowAfterClick = true;
	private float _weightFactorPerShow = 1f; 

	/// <summary>
	/// android_url, image and weight are required. A missing key gives null from the Hashtable, and
	/// ToString then throws. Without the optional keys, the defaults 1 and true stay.
	/// </summary>
	public AdsCrossPromoMeta(string appId, Hashtable json, int index)
	{
		AppId = appId;
		_index = index;
		MarketUrl = json["android_url"].ToString();
		Image = json["image"].ToString();
		_weight = int.Parse(json["weight"].ToString());
		if (json.ContainsKey("weight_factor_per_show"))
			_weightFactorPerShow = float.Parse(json["weight_factor_per_show"].ToString());
		if (json.ContainsKey("show_after_click"))
			ShowAfterClick = int.Parse(json["show_after_click"].ToString())!=0;
	}

	public int Index
	{
		get
		{
			return _index;
		}
	}

	public int Weight
	{
		get
		{
			// A weight of 10 with factor 0.5 and one visit gives 5; a factor of 1 leaves the
			// weight unchanged.
			return Mathf.RoundToInt(_weight*Mathf.Pow(_weightFactorPerShow, VisitsCount));
		}
	}

	public bool IsAlreadyVisited
	{
		get
		{
			return VisitsCount>0;
		}
	}

	public int VisitsCount
	{
		get
		{
			// The key is the prefix plus AppId, so entries that share an AppId also share one
			// count.
			return PlayerPrefs.GetInt(AdsVisitsCountKeyPrefix+AppId, 0);
		}
		set
		{
			PlayerPrefs.SetInt(AdsVisitsCountKeyPrefix+AppId, value);
			PlayerPrefs.Save();
		}
	}
}
