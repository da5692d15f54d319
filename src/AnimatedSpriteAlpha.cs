/*
 * Each frame, copies the public Alpha into a tk2d sprite's colour. The sprite is rebuilt only when
 * Alpha has moved by at least 0.001 since the last write.
 */
using UnityEngine;

public class AnimatedSpriteAlpha : MonoBehaviour
{
	private tk2dSprite _sprite;
	[HideInInspector] public float Alpha = 1;
	private float _oldAlpha = 1;

	[ExecuteInEditMode]
	void Awake()
	{
		_sprite = GetComponent<tk2dSprite>();
		// Seeds Alpha from the sprite, so reading it gives the sprite's current alpha before
		// anything animates it.
		Alpha = _sprite.color.a;
	}

	void UpdateAlpha()
	{
		if (Mathf.Abs(_oldAlpha-Alpha)<0.001f)
			return;

		var clr = _sprite.color;
		clr.a = Alpha;
		_sprite.color = clr;
		_sprite.Build();
		_oldAlpha = Alpha;
	}

	void Update()
	{
		UpdateAlpha();
	}
}
