/*
 * End-to-end test of the more-games window. A local server gives a bundle descriptor and a zip
 * that holds the game list and banners. The test checks the readiness signal, the counts, the
 * first-click prize and its saved key, and the analytics events. It then checks the window's
 * boxes: which games appear, their order, banners, new badge, dimming, size and vertical layout.
 * It ends by clicking a box and by opening a second window that takes its banners from Resources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class CrossPromoTests
{
	private static string Game(string url, string banner, string more = "") => "{\"android_url\": \"" + url + "\", \"banner\": \"" + banner + "\"" + more + "}";

	[Fact]
	public void MoreGamesListDownloadsListsSortedGamesAndKeepsAVisit()
	{
		Screen.width = 640;
		Screen.height = 400;
		// Marks app.visited as already visited before the list loads.
		PlayerPrefs.SetInt("AppVisited_app.visited", 1);
		// Two days ago lies within days_in_new of 7, so app.new counts as new.
		string releaseDate = DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd");
		string list = "{\"global\": {\"mpoints_per_install\": 10, \"days_in_new\": 7}, \"applications\": {"
			+ "\"app.current\": " + Game("market://current", "b_current", ", \"priority\": 9") + ", "
			+ "\"app.visited\": " + Game("market://visited", "b_visited", ", \"priority\": 9") + ", "
			+ "\"app.new\": " + Game("market://new", "b_new", ", \"release_date\": \"" + releaseDate + "\"") + ", "
			+ "\"app.top\": " + Game("market://top", "b_top", ", \"priority\": 5") + ", "
			+ "\"app.nourl\": " + Game("", "b_nourl", ", \"priority\": 8") + "}}";
		using var server = new TestServer();
		var bundle = new Dictionary<string, byte[]> { ["cross_promo.txt"] = System.Text.Encoding.UTF8.GetBytes(list) };
		foreach (string banner in new[] { "b_current", "b_visited", "b_new", "b_top", "b_nourl" })
			bundle[banner + ".png"] = Host.Png(580, 116);
		server.Files["/promo.zip"] = Host.Zip(bundle);
		server.Add("/promo.json", "{\"bundle_url\": \"" + server.Url + "promo.zip\", \"bundle_version\": 3}");

		bool ready = false;
		CrossPromoManager.OnCrossPromoReady += () => ready = true;
		Scene.RegisterPrefabs();
		// app.current is the running app; it, and app.nourl with its empty URL, must get no box.
		MoreGamesButton button = Scene.StartCrossPromo(server.Url + "promo.json", "app.current");
		Assert.True(button.FirstClickPrizeObject.activeSelf);
		Assert.True(Scene.RunFramesUntil(() => ready, 10));
		Assert.Equal(3, CrossPromoManager.NotVisitedGamesCount);
		Assert.True(CrossPromoManager.HasNewGames);

		// The first press must hide the prize, write its key to the prefs file and log both
		// events.
		button.OnPressed();
		Assert.False(button.FirstClickPrizeObject.activeSelf);
		Assert.Contains("FirstCrossPromoClickKey=1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
		Assert.Equal("cross_promo_clicked", FlurryAgent.Instance.Events.Last());
		Assert.Equal("cross_promo_opened", SessionM.GetInstance().Actions.Last());

		CrossPromoController window = Object.FindObjectOfType<CrossPromoController>();
		GameBoxController[] boxes = window.ContentRoot.GetComponentsInChildren<GameBoxController>();
		// New games come first, then the others by priority. The visited app comes last despite
		// its priority of 9.
		Assert.Equal(new[] { "app.new", "app.top", "app.visited" }, boxes.Select(box => Scene.Field<AppCrossPromoMeta>(box, "_meta").AppId));
		Assert.Equal(new[] { "b_new", "b_top", "b_visited" }, boxes.Select(box => box.GetComponent<Image>().sprite.name));
		Assert.Equal(new[] { true, false, false }, boxes.Select(box => box.transform.FindChild("NewBanner").gameObject.activeSelf));
		// The visited game is dimmed to 0.7 alpha.
		Assert.Equal(new[] { 1f, 1f, 0.7f }, boxes.Select(box => box.GetComponent<Image>().color.a));
		for (int i = 0; i < boxes.Length; i++)
		{
			var rect = (RectTransform)boxes[i].transform;
			Assert.Equal(580, rect.rect.width);
			Assert.Equal(116, rect.rect.height);
			// For box i the centre sits one step below the top, plus i boxes of 116 with their
			// gaps, plus half a box (58), since the pivot is the centre. Box 0 sits at -step-58.
			Assert.Equal(-Scene.YDeltaStep - i * (116 + Scene.YDeltaStep) - 58, rect.anchoredPosition.y);
		}
		// The boxes run to 428 below the top of a 400 high content root, which grows to hold them.
		Assert.Equal(428, ((RectTransform)window.ContentRoot).rect.height);

		// The click must open the URL, log the app id, dim the box, save the visit and drop the
		// not-visited count from 3 to 2.
		boxes[1].OnClick();
		Assert.Equal("market://top", Application.OpenedUrls.Last());
		Assert.Equal("cross_promo_app app_id=app.top", FlurryAgent.Instance.Events.Last());
		Assert.Equal(0.7f, boxes[1].GetComponent<Image>().color.a);
		Assert.Contains("AppVisited_app.top=1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
		Assert.Equal(2, CrossPromoManager.NotVisitedGamesCount);

		// Only b_new is registered, so only the first box, app.new, can take it. Assert.Same
		// demands that very instance, not one loaded from the bundle.
		var resourcesBanner = new Sprite(Host.Png(580, 116));
		Resources.Register("Sprites/b_new", resourcesBanner);
		var second = ((GameObject)Object.Instantiate(Scene.CrossPromoPrefab(window.MetaAsset))).GetComponent<CrossPromoController>();
		second.Show("app.current", new ResourcesSpriteProvider());
		Assert.Same(resourcesBanner, second.ContentRoot.GetComponentsInChildren<GameBoxController>()[0].GetComponent<Image>().sprite);
	}
}
