/*
 * Parses the "ads" table into AdsCrossPromoMeta entries. Only entries with a market URL are kept,
 * and they are numbered in the order they are kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdsMeta
{
	public List<AdsCrossPromoMeta> Ads = new List<AdsCrossPromoMeta>();

	public AdsMeta(Hashtable json)
	{
		if (json.ContainsKey("ads"))
		{
			int index = 0;
			// An exception from one entry ends the loop and is logged; entries parsed before it
			// stay in Ads.
			try
			{
				Hashtable apps = json["ads"] as Hashtable;
				foreach(object meta in apps.Keys)
				{
					AdsCrossPromoMeta appMeta  = new AdsCrossPromoMeta(meta.ToString(), apps[meta] as Hashtable, index);
					if (!string.IsNullOrEmpty(appMeta.MarketUrl))
					{
						Ads.Add(appMeta);
						index++;
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
