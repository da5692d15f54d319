/*
 * Fallback popup settings: centre at the origin, the screen size in pixels, and no backdrop.
 */
using UnityEngine;
using Object = System.Object;

public class DefaultPopupConfig : IPopupConfig
{
    public Vector2 ScreenCenter()
    {
        return new Vector2();
    }

    public Vector2 ScreenSize()
    {
        return new Vector2(Screen.width, Screen.height);
    }

    public GameObject CreateWindowBack()
    {
        return null;
    }
}
