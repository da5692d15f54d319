/*
 * Does the same for a tk2d text mesh, committing the mesh whenever Alpha changes.
 */
using UnityEngine;

public class AnimatedTextAlpha : MonoBehaviour
{
	private tk2dTextMesh _textMesh;
	[HideInInspector] public float Alpha = 1;
	private float _oldAlpha = 1;

	/// <summary>
	/// Alpha is not read from the mesh here. It starts at 1, and nothing is written until it moves
	/// away from 1.
	/// </summary>
	void Awake()
	{
		_textMesh = GetComponent<tk2dTextMesh>();
	}

	void UpdateAlpha()
	{
		if (Mathf.Abs(_oldAlpha-Alpha)<0.001f)
			return;

		var clr = _textMesh.color;
		clr.a = Alpha;
		_textMesh.color = clr;
		_textMesh.Commit();
		_oldAlpha = Alpha;
	}

	void Update()
	{
		UpdateAlpha();
	}
}
