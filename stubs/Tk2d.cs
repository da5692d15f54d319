// Stand-in for 2D Toolkit (tk2d), which cannot be had here: the sprite, text mesh, camera and
// anchor members the scripts call. Nothing is drawn; ShownColor is what a real build would show.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;

	/// <summary>Host-only: the color shown since the last Build.</summary>
	public Color ShownColor = Color.white;

	public void Build() => ShownColor = color;
}

public class tk2dTextMesh : MonoBehaviour
{
	public Color color = Color.white;

	/// <summary>Host-only: the color shown since the last Commit.</summary>
	public Color ShownColor = Color.white;

	public void Commit() => ShownColor = color;
}

[RequireComponent(typeof(Camera))]
public class tk2dCamera : MonoBehaviour
{
	public float ZoomFactor = 1;
}

public class tk2dCameraAnchor : MonoBehaviour
{
	public Camera AnchorCamera;
}
