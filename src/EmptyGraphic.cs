/*
 * A UI Graphic that adds no vertices, so it draws nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EmptyGraphic : Graphic {

	protected override void OnFillVBO(List<UIVertex> vbo) {
		return;
	}
}
