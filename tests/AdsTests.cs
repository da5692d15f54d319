/*
 * Serves a zipped ad bundle from a local test server and drives the ad flow end to end. The test
 * expects the manager to fetch only the zip that matches the screen's orientation and to signal
 * readiness. It then shows the ad that a seeded weighted draw picks and sizes its image from the
 * screen height. A click must count a visit, open the market URL and close the window. A second
 * list parsed from the same text serves as the reference for the draw. Visits set on that list
 * then steer what the manager may show next.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class AdsTests
{
	private const string AdsList = "{\"ads\": {"
		+ "\"ad.a\": {\"android_url\": \"market://a\", \"image\": \"img_a\", \"weight\": 50, \"show_after_click\": 0}, "
		+ "\"ad.b\": {\"android_url\": \"market://b\", \"image\": \"img_b\", \"weight\": 30, \"weight_factor_per_show\": 0.5, \"show_after_click\": 0}, "
		+ "\"ad.c\": {\"android_url\": \"market://c\", \"image\": \"img_c\", \"weight\": 20, \"show_after_click\": 0}}}";

	/// <summary>The ad whose weight span holds the draw Random.Range(0, weight sum) gives for the seed.</summary>
	private static AdsCrossPromoMeta Pick(List<AdsCrossPromoMeta> ads, int seed)
	{
		// The seed is set again after the draw so that the manager's next Random.Range repeats
		// this same draw. With weights 50, 30 and 20 (sum 100), a draw of 65 goes 65-50=15, then
		// 15-30=-15<0, so it picks ad.b.
		Random.seed = seed;
		int draw = Random.Range(0, ads.Sum(ad => ad.Weight));
		Random.seed = seed;
		return ads.First(ad => (draw -= ad.Weight) < 0);
	}

	/// <summary>
	/// Gives null once the ad window has closed, which the later asserts rely on.
	/// </summary>
	private static AdsController Shown() => Object.FindObjectOfType<AdsController>();

	[Fact]
	public void AdDownloadsForTheOrientationShowsAWeightedPickAndCountsItsVisit()
	{
		// A portrait screen (height above width), so only the portrait zip should be requested.
		Screen.width = 640;
		Screen.height = 1136;
		using var server = new TestServer();
		server.Files["/portrait.zip"] = Host.Zip(new Dictionary<string, byte[]>
		{
			["ads.txt"] = System.Text.Encoding.UTF8.GetBytes(AdsList),
			["img_a.png"] = Host.Png(600, 300),
			["img_b.png"] = Host.Png(600, 300),
			["img_c.png"] = Host.Png(600, 300),
		});
		// Both paths serve identical bytes, so only the request log tells which one was fetched.
		server.Files["/landscape.zip"] = server.Files["/portrait.zip"];
		server.Add("/ads.json", "{\"bundle_url_portrait\": \"" + server.Url + "portrait.zip\", \"bundle_url_landscape\": \"" + server.Url + "landscape.zip\", \"bundle_version\": 1}");

		bool ready = false;
		AdsManager.OnAdsReady += () => ready = true;
		Scene.RegisterPrefabs();
		Scene.StartAds(server.Url + "ads.json");
		Assert.True(Scene.RunFramesUntil(() => ready, 10));
		Assert.Contains("/portrait.zip", server.Requests);
		Assert.DoesNotContain("/landscape.zip", server.Requests);
		Assert.True(AdsManager.HasAdsToShow);

		// The same list as the manager's, in the same order, reading the same visit counts.
		List<AdsCrossPromoMeta> ads = new AdsMeta(JSON.JsonDecode(AdsList) as Hashtable).Ads;
		// Pick leaves the seed at 11, so ShowAds draws the same number as this reference.
		AdsCrossPromoMeta expected = Pick(ads, 11);
		AdsManager.ShowAds();
		AdsController shown = Shown();
		Assert.Equal(expected.Image, shown.Content.sprite.name);
		// The 600x300 images are 2:1, so 80% of the 1136 height gives 908.8 high and 1817.6 wide.
		Assert.Equal(1136 * 0.8f, shown.Content.rectTransform.sizeDelta.y, 3);
		Assert.Equal(1136 * 0.8f * 2, shown.Content.rectTransform.sizeDelta.x, 3);

		shown.OnClickedAds();
		Assert.Equal(1, expected.VisitsCount);
		Assert.Equal(expected.MarketUrl, Application.OpenedUrls.Last());
		Assert.Null(Shown());

		// A visit scales the weight by the factor, and a visited ad that is not shown after a
		// click is drawn only when forced.
		AdsCrossPromoMeta halved = ads.Single(ad => ad.AppId == "ad.b");
		halved.VisitsCount = 1;
		// A weight of 30 times the 0.5 factor for one visit gives 15.
		Assert.Equal(15, halved.Weight);
		// With weights 50, 15 and 20 (sum 85), ad.b holds draws 50 to 64; this finds a seed whose
		// draw lands there.
		int seed = Enumerable.Range(0, 1000).First(s => Pick(ads, s) == halved);
		Random.seed = seed;
		// Forced, the visited ad.b is still shown.
		AdsManager.ShowAds(true);
		Assert.Equal("img_b", Shown().Content.sprite.name);
		Shown().Close();
		Random.seed = seed;
		// Unforced with the same draw, ad.b has show_after_click 0 and one visit, so another ad
		// must be shown.
		AdsManager.ShowAds();
		Assert.NotEqual("img_b", Shown().Content.sprite.name);
		Shown().Close();

		// Once every ad is visited, none qualifies, so nothing is shown.
		ads.ForEach(ad => ad.VisitsCount = 1);
		Assert.False(AdsManager.HasAdsToShow);
		AdsManager.ShowAds();
		Assert.Null(Shown());
	}
}
