/*
 * Parses the cross-promo JSON. It reads a required "global" table with the install points and an
 * optional days_in_new, and an optional "applications" table of apps keyed by app ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrossPromoMeta 
{
	public int DaysInNew;
	public int mPointsPerInstall = 10;

	public List<AppCrossPromoMeta> Applications = new List<AppCrossPromoMeta>();

	public CrossPromoMeta(Hashtable json)
	{
		Hashtable globals = json["global"] as Hashtable;
		mPointsPerInstall = int.Parse(globals["mpoints_per_install"].ToString());
		// DaysInNew must be set before the loop, because each app copies it when constructed;
		// without the key it stays 0.
		if (globals.ContainsKey("days_in_new"))
			DaysInNew = int.Parse(globals["days_in_new"].ToString());
		
		if (json.ContainsKey("applications"))
		{
			try
			{
				Hashtable apps = json["applications"] as Hashtable;
				foreach(object meta in apps.Keys)
				{
					AppCrossPromoMeta appMeta = new AppCrossPromoMeta(
					meta.ToString(), apps[meta] as Hashtable, DaysInNew);
					// Apps without a market URL are dropped. An exception ends the loop, and apps
					// parsed before it are kept.
					if (!string.IsNullOrEmpty(appMeta.MarketUrl))
						Applications.Add(appMeta);
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
