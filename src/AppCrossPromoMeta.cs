/*
 * Describes one promoted app and keeps its visited flag in PlayerPrefs. An app counts as new while
 * it is unvisited and within DaysInNew days of its release date.
 */
using System.Collections;
using System;
using UnityEngine;

public class AppCrossPromoMeta
{
	private const string AppVisitedKeyPrefix = "AppVisited_";
	
	public string AppId;
	public string MarketUrl;
	public string BannerImage;
	public int Priority;
	public DateTime? ReleaseDate;
	public int DaysInNew;

	public AppCrossPromoMeta(string appId, Hashtable json, int daysInNew)
	{
		AppId = appId;
		DaysInNew = daysInNew;
		MarketUrl = json["android_url"].ToString();
		BannerImage = json["banner"].ToString();
		if (json.ContainsKey("priority"))
			Priority = int.Parse(json["priority"].ToString());

		if (json.ContainsKey("release_date"))
			ReleaseDate = DateTime.Parse(json["release_date"].ToString());
	}

	public bool IsAlreadyVisited
	{
		get
		{
			// Visited means the key exists; the stored value is never read.
			return PlayerPrefs.HasKey(AppVisitedKeyPrefix+AppId);
		}
		set
		{
			if (value)
				PlayerPrefs.SetInt(AppVisitedKeyPrefix+AppId, 1);
			else
				PlayerPrefs.DeleteKey(AppVisitedKeyPrefix+AppId);
			PlayerPrefs.Save();
		}
	}

	public bool IsNew
	{
		get
		{
			// An app released ten days ago with DaysInNew 14 gives true. With DaysInNew 0, only a
			// future release date counts, and without a release_date the app is never new.
			return !IsAlreadyVisited && ReleaseDate.HasValue && ReleaseDate.Value.AddDays(DaysInNew)>DateTime.Now;
		}
	}
}
