// Stand-in for Unity's Transform and RectTransform: the engine cannot be had here. Positions have
// no rotation: a world position is the parent's position plus the local one scaled by the parent's
// scale. A RectTransform's pivot is its centre, as Unity's default.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized] internal Transform Parent;
		[NonSerialized] internal readonly List<Transform> Children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		private Vector3 _eulerAngles;

		/// <summary>Setting it keeps the world position, as Unity does.</summary>
		public Transform parent
		{
			get => Parent;
			set
			{
				Vector3 world = position;
				Parent?.Children.Remove(this);
				Parent = value;
				value?.Children.Add(this);
				position = world;
			}
		}

		private Vector3 LossyScale => Parent == null ? localScale : Vector3.Scale(Parent.LossyScale, localScale);

		public Vector3 position
		{
			get => Parent == null ? localPosition : Parent.position + Vector3.Scale(Parent.LossyScale, localPosition);
			set
			{
				if (Parent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 scale = Parent.LossyScale;
				Vector3 offset = value - Parent.position;
				localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
			}
		}

		/// <summary>Each angle is kept within 0..360.</summary>
		public Vector3 eulerAngles
		{
			get => _eulerAngles;
			set => _eulerAngles = new Vector3((value.x % 360 + 360) % 360, (value.y % 360 + 360) % 360, (value.z % 360 + 360) % 360);
		}

		public Quaternion rotation => new Quaternion { eulerAngles = _eulerAngles };

		public Transform FindChild(string name) => Children.Find(child => child.name == name);
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;

		public Vector2 offsetMin
		{
			get => anchoredPosition - sizeDelta / 2;
			set
			{
				Vector2 offset = value - offsetMin;
				sizeDelta -= offset;
				anchoredPosition += offset / 2;
			}
		}

		public Vector2 offsetMax
		{
			get => anchoredPosition + sizeDelta / 2;
			set
			{
				Vector2 offset = value - offsetMax;
				sizeDelta += offset;
				anchoredPosition += offset / 2;
			}
		}

		/// <summary>The parent's rect size times the anchors' span, plus sizeDelta; sizeDelta alone at the root.</summary>
		public Rect rect
		{
			get
			{
				Vector2 size = sizeDelta;
				if (Parent is RectTransform parentRect)
				{
					Rect parentArea = parentRect.rect;
					size += Vector2.Scale(new Vector2(parentArea.width, parentArea.height), anchorMax - anchorMin);
				}
				return new Rect(-size.x / 2, -size.y / 2, size.x, size.y);
			}
		}
	}
}
