/*
 * Popup settings: screen centre and size, plus a window-back object factory.
 */
using UnityEngine;

public interface IPopupConfig
{
	Vector2 ScreenCenter();
	Vector2 ScreenSize();
	GameObject CreateWindowBack();
}
