using UnityEngine;

public class ScaleToFit : MonoBehaviour
{
	public Camera Camera;

	/// <summary>
	/// Scales evenly so the renderer covers the whole screen. The larger ratio wins and crops the
	/// other axis, so a 20x10 screen and a 10x10 sprite give scale 2. The bounds already hold the
	/// object's x and y scale, so the ratio multiplies them.
	/// </summary>
	void Awake()
	{
		Vector3 scrBottomLeft = Camera.ScreenToWorldPoint(Vector3.zero);
		Vector3 scrTopRight = Camera.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height));

		tk2dCamera tk = Camera.GetComponent<tk2dCamera>();

		// Without a tk2dCamera the zoom is 1.
		float zoom = tk == null ? 1 : 1/tk.ZoomFactor;

		float scrW = scrTopRight.x-scrBottomLeft.x;
		float scrH = scrTopRight.y-scrBottomLeft.y;

		Renderer rend = renderer;
		float w = rend.bounds.size.x;
		float h = rend.bounds.size.y;

		float scaleW = zoom*scrW/w;
		float scaleH = zoom*scrH/h;

		float scale = Mathf.Max(scaleW, scaleH);
		transform.localScale = new Vector3(scale*transform.localScale.x, scale*transform.localScale.y, 1);
	}
}
