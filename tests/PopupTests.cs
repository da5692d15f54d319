/*
 * Builds a camera, two popup prefabs with meshes 300 and 3000 high, and a config with a fixed
 * centre and size, then opens three popups through PopupManager. It checks their centring, depth
 * stacking, camera anchor, collider, back object, the shrinking of the tall one, and closing one
 * popup and then all of them.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PopupTests
{
	private class TestPopup : BasePopup
	{
		public void CloseItself() => Close();
	}

	private class TestConfig : IPopupConfig
	{
		public Vector2 ScreenCenter() => new Vector2(100, 50);
		public Vector2 ScreenSize() => new Vector2(640, 1136);
		public GameObject CreateWindowBack() => new GameObject("Back");
	}

	/// <summary>A popup prefab as a game has it: a mesh of the given height, its script and an anchor child.</summary>
	private static void RegisterPopup(string path, float height)
	{
		// Registering under its path is how OpenPopup later finds this prefab through Resources.
		GameObject popup = new GameObject(path).MarkAsPrefab();
		// The mesh bounds set the popup's size, 200 wide and the given height, which the tall case
		// below depends on.
		popup.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(200, height, 10)) };
		popup.AddComponent<TestPopup>();
		var anchor = new GameObject("Anchor");
		anchor.transform.parent = popup.transform;
		anchor.AddComponent<tk2dCameraAnchor>();
		Resources.Register(path, popup);
	}

	private static TestPopup[] Open() => Object.FindSceneObjectsOfType(typeof(TestPopup)).Cast<TestPopup>().ToArray();

	[Fact]
	public void PopupsOpenCentredStackedBelowEachOtherAndClose()
	{
		// Matches TestConfig's ScreenSize, so the collider and tall scaling below work from 640 x
		// 1136.
		Screen.width = 640;
		Screen.height = 1136;
		Camera camera = new GameObject("Camera").AddComponent<tk2dCamera>().camera;
		RegisterPopup("Popups/Small", 300);
		RegisterPopup("Popups/Tall", 3000);
		PopupManager manager = PopupManager.Instance;
		manager.Configure(new TestConfig());

		manager.OpenPopup("Popups/Small");
		manager.OpenPopup("Popups/Small");
		manager.OpenPopup("Popups/Tall", 40);
		TestPopup[] popups = Open();
		Assert.Equal(3, popups.Length);
		Assert.True(manager.IsActive);

		Transform first = popups[0].transform;
		Transform second = popups[1].transform;
		Assert.Equal(100, BoundUntils.Compute(first.gameObject).center.x);
		Assert.Equal(50, BoundUntils.Compute(first.gameObject).center.y);
		Assert.Equal(-495 - 5 - 1, first.position.z);
		// Each popup spans 5 either side of its z, so the second's whole span must lie further
		// down than the first's.
		Assert.True(second.position.z + 5 < first.position.z - 5);
		Assert.Equal(camera, first.GetComponentsInChildren<tk2dCameraAnchor>()[0].AnchorCamera);

		BoxCollider collider = first.GetComponent<BoxCollider>();
		// 960 x 1704 is 1.5 times the 640 x 1136 screen in each direction.
		Assert.Equal(960, collider.size.x);
		Assert.Equal(1704, collider.size.y);
		Assert.Equal(5.5f, collider.center.z);
		Transform back = first.FindChild("Back");
		Assert.True(back.gameObject.activeSelf);
		Assert.Equal(0.1f, back.localPosition.z);

		// Taller than two screens: shrunk to 1.8 screens, centred with its Y correction.
		Transform tall = popups[2].transform;
		// 1.8 screen heights over the 3000 high mesh: 1.8 * 1136 / 3000 ≈ 0.6816, compared to
		// three decimals.
		Assert.Equal(1.8f * 1136 / 3000, tall.localScale.x, 3);
		// 90 is the config's centre y of 50 plus the 40 passed to OpenPopup for this popup.
		Assert.Equal(90, BoundUntils.Compute(tall.gameObject).center.y, 3);

		// Closing the middle popup removes only it, and the other two stay in their order.
		popups[1].CloseItself();
		Assert.Equal(new[] { popups[0], popups[2] }, Open());
		manager.CloseAllPopups();
		Assert.False(manager.IsActive);
		Assert.Empty(Open());
	}
}
