/*
 * Reads a bundle URL and an integer version from a JSON table. When orientationBundles is set, it
 * picks the portrait or landscape URL by the screen shape at construction.
 */
using System.Collections;
using UnityEngine;

public class BandleMeta
{
	public string BundleUrl;
	public int BundleVersion;
	public BandleMeta(Hashtable table, bool orientationBundles = false)
	{
		if (orientationBundles)
		{
			bool isVertical = Screen.height>Screen.width;
			BundleUrl = table[isVertical ? "bundle_url_portrait" : "bundle_url_landscape"].ToString();
		}
		else
		{
			BundleUrl = table["bundle_url"].ToString();
		}
		// bundle_version is required, and a missing key throws.
		BundleVersion = int.Parse(table["bundle_version"].ToString());
	}
}
