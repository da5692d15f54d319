// Stand-in for Unity UI (Graphic, Image, Text, UIVertex) and its EventSystem: the engine cannot be
// had here. Nothing is drawn; a Graphic gives the vertices it would draw through RebuildVertices.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform => GetComponent<RectTransform>();

		/// <summary>Adds the four corners of the rect.</summary>
		protected virtual void OnFillVBO(List<UIVertex> vbo)
		{
			Rect area = rectTransform.rect;
			vbo.Add(new UIVertex { position = new Vector3(area.x, area.y) });
			vbo.Add(new UIVertex { position = new Vector3(area.x, area.y + area.height) });
			vbo.Add(new UIVertex { position = new Vector3(area.x + area.width, area.y + area.height) });
			vbo.Add(new UIVertex { position = new Vector3(area.x + area.width, area.y) });
		}

		/// <summary>Host-only: the vertices the graphic would draw now.</summary>
		public List<UIVertex> RebuildVertices()
		{
			var vertices = new List<UIVertex>();
			OnFillVBO(vertices);
			return vertices;
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
	}
}
