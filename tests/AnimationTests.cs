/*
 * Unit tests for the small animation and layout components. Each one is built on an inactive
 * object, set up, then woken. It is then driven by MonoBehaviour.RunFrame with a chosen frame
 * time, and the tests check the state it leaves behind.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class AnimationTests
{
	/// <summary>An object woken only once setup has set its fields, as a loaded scene's.</summary>
	private static T Make<T>(Action<T> setup = null) where T : Component
	{
		// Starting inactive lets setup add sibling components, such as the tk2dSprite or Renderer,
		// before the component wakes and looks for them.
		var gameObject = new GameObject(typeof(T).Name);
		gameObject.SetActive(false);
		T component = gameObject.AddComponent<T>();
		if (setup != null)
			setup(component);
		gameObject.SetActive(true);
		return component;
	}

	[Fact]
	public void AlphaComponentsShowAlphaOnlyOnceItMovesBy0001()
	{
		AnimatedSpriteAlpha spriteAlpha = Make<AnimatedSpriteAlpha>(a => a.gameObject.AddComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.8f));
		AnimatedTextAlpha meshAlpha = Make<AnimatedTextAlpha>(a => a.gameObject.AddComponent<tk2dTextMesh>());
		UGUIAnimatedTextAlpha textAlpha = Make<UGUIAnimatedTextAlpha>();
		tk2dSprite sprite = spriteAlpha.GetComponent<tk2dSprite>();
		tk2dTextMesh mesh = meshAlpha.GetComponent<tk2dTextMesh>();
		Text text = textAlpha.GetComponent<Text>();
		// Alpha reads back the sprite's starting alpha of 0.8.
		Assert.Equal(0.8f, spriteAlpha.Alpha);

		// A move of 0.0005 must leave all three shown alphas at 1, while 0.998 below must reach
		// each one.
		spriteAlpha.Alpha = meshAlpha.Alpha = textAlpha.Alpha = 0.9995f;
		MonoBehaviour.RunFrame(0.1f);
		Assert.Equal(new[] { 1f, 1f, 1f }, new[] { sprite.ShownColor.a, mesh.ShownColor.a, text.color.a });

		spriteAlpha.Alpha = meshAlpha.Alpha = textAlpha.Alpha = 0.998f;
		MonoBehaviour.RunFrame(0.1f);
		Assert.Equal(new[] { 0.998f, 0.998f, 0.998f }, new[] { sprite.ShownColor.a, mesh.ShownColor.a, text.color.a });
	}

	[Fact]
	public void AnimatedTextureScrollsFromTheMaterialOffsetAndWraps()
	{
		// The offset starts at 0.25; at 0.3 per second over a 5 second frame it reaches 1.75,
		// which wraps to 0.75.
		AnimatedTexture texture = Make<AnimatedTexture>(t => t.gameObject.AddComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0)));
		texture.PerSecondOffset = new Vector2(0.3f, 0);
		// RunFrame advances Time.time, so starting at 0 makes the frame span exactly 5 seconds.
		Time.time = 0;
		MonoBehaviour.RunFrame(5);
		Assert.Equal(0.75f, texture.renderer.material.GetTextureOffset("_MainTex").x, 4);
	}

	[Fact]
	public void AnimationRandomStarterPlaysAfterEachIntervalUntilDisabled()
	{
		AnimationRandomStarter starter = Make<AnimationRandomStarter>(s => s.MinInterval = s.MaxInterval = 1);
		Animation animation = starter.animation;

		// With a 1 second interval, 0.6 s is too early; 1.2 s in total passes it; another 1.1 s
		// passes the next one.
		MonoBehaviour.RunFrame(0.6f);
		Assert.Equal(0, animation.PlayCount);
		MonoBehaviour.RunFrame(0.6f);
		Assert.Equal(1, animation.PlayCount);
		MonoBehaviour.RunFrame(1.1f);
		Assert.Equal(2, animation.PlayCount);

		// While disabled, even 5 seconds bring no further play.
		starter.enabled = false;
		MonoBehaviour.RunFrame(5);
		Assert.Equal(2, animation.PlayCount);
	}

	[Fact]
	public void ObjectRotatorTurnsTheShortWayAndRaisesOnRotatedOnce()
	{
		ObjectRotator rotator = Make<ObjectRotator>();
		// The private serialized turn speed is set to 40 degrees a second.
		Object.SetSerializedField(rotator, "_rotationPerSecond", 40f);
		rotator.transform.eulerAngles = new Vector3(0, 0, 350);
		int rotated = 0;
		rotator.OnRotated += () => rotated++;

		// From 350 the short way to 10 is +20 through 360. One 0.05 s frame at 40 degrees a second
		// gives 352; the long way would drop below 350.
		rotator.RotateToAngle(10);
		MonoBehaviour.RunFrame(0.05f);
		float angle = rotator.transform.eulerAngles.z;
		Assert.True(angle > 350, "turned " + angle);
		// 200 frames give 10 s, far more than the 0.5 s needed. The angle must land exactly on 10,
		// and the rotated event must fire only once.
		for (int i = 0; i < 200; i++)
			MonoBehaviour.RunFrame(0.05f);
		Assert.Equal(10, rotator.transform.eulerAngles.z);
		Assert.Equal(1, rotated);
	}

	[Fact]
	public void ScaleToFitCoversTheViewWithTheLargerRatio()
	{
		// A 20x10 screen against a 10x10 sprite gives ratios 2 and 1. The larger, 2, scales x and
		// y so the sprite covers the view, and z stays 1.
		Screen.width = 20;
		Screen.height = 10;
		Camera camera = new GameObject("Camera").AddComponent<Camera>();
		ScaleToFit fit = Make<ScaleToFit>(f =>
		{
			f.Camera = camera;
			f.gameObject.AddComponent<Renderer>().bounds = new Bounds(Vector3.zero, new Vector3(10, 10, 0));
		});
		Assert.Equal(new Vector3(2, 2, 1), fit.transform.localScale);

		// A 10x10 sprite already at half scale measures 5x5 and ends at the same size.
		ScaleToFit halved = Make<ScaleToFit>(f =>
		{
			f.Camera = camera;
			f.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			f.gameObject.AddComponent<Renderer>().bounds = new Bounds(Vector3.zero, new Vector3(5, 5, 0));
		});
		Assert.Equal(new Vector3(2, 2, 1), halved.transform.localScale);
	}

	[Fact]
	public void EmptyGraphicGivesNoVerticesWhereAnImageGivesFour()
	{
		// EmptyGraphic adds no vertices, where Image keeps the four rect corners it inherits from
		// Graphic.
		Assert.Empty(Make<EmptyGraphic>().RebuildVertices());
		Assert.Equal(4, Make<Image>().RebuildVertices().Count);
	}
}
