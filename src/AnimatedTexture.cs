/*
 * Scrolls the main texture offset by PerSecondOffset units per second, starting from its initial
 * offset.
 */
using UnityEngine;

public class AnimatedTexture : MonoBehaviour
{
	public Vector2 PerSecondOffset;
	private Vector2 _startOffset;

	void Start()
	{
		_startOffset = renderer.material.GetTextureOffset("_MainTex");
	}

	void Update()
	{
		UpdateSpriteAnimation();
	}

	void UpdateSpriteAnimation()
	{
		Vector2 offset = PerSecondOffset*Time.time;
		// Keeps only the fractional part: 1.25 becomes 0.25, and -1.25 becomes -0.25 because the
		// cast truncates toward zero.
		offset = offset-new Vector2((int)offset.x, (int)offset.y)+_startOffset;
		renderer.material.SetTextureOffset("_MainTex", offset);
	}
}
