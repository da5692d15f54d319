/*
 * Singleton that loads popup prefabs, scales oversized ones to fit the screen and centres them at
 * the configured point. It can add a screen-wide collider and a backdrop, and it stacks each new
 * popup in z past the previous one. Open popups are kept in opening order with their depth, which
 * is the base for the next popup. Closing destroys the object and unloads unused assets.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupManager
{
    private const float NativeScreenHeight = 1136f;
    private const float NativeScreenWidth = 640f;

    private static PopupManager _instance;

    private float _screenHeight;

    private readonly List<Popup> _popups = new List<Popup>();

    /// <summary>
    /// Depth base for the first popup while the list is empty.
    /// </summary>
    private float _startDepth = -495;
    private float _popupDepthStep = 1;

    private IPopupConfig _config = new DefaultPopupConfig();

    private PopupManager()
    {
        // Works out a usable height for the current aspect from the native 640 wide layout. A
        // 960x640 screen has ratio 1.5, delta 0.275, and 1136 - 176 = 960.
        var screenRatio = ((float) Screen.height / Screen.width);
        var systemRatio = 1.775f;
        var delta = systemRatio - screenRatio;
        _screenHeight = NativeScreenHeight - delta * NativeScreenWidth;
    }

    public static PopupManager Instance
    {
        // Created lazily on first access, so the constructor reads the screen size at that moment.
        get { return _instance ?? (_instance = new PopupManager()); }
    }

    public bool IsActive
    {
        get { return _popups.Count > 0; }
    }

    public void Configure(IPopupConfig config)
    {
        _config = config;
        // Null falls back to the default config, so _config is never null.
        if (_config == null)
        {
            _config = new DefaultPopupConfig();
        }
    }

    public void OpenPopup(string prefabName, int Ycorrection = 0, bool modal = true, bool createBack = true, bool needCorrection = false)
    {
        var objPopup = (GameObject) Object.Instantiate(Resources.Load(prefabName));
        objPopup.SetActive(true);

        var popupPos = objPopup.transform.position;
        var objBounds = BoundUntils.Compute(objPopup);
        var objHeight = objBounds.max.y - objBounds.min.y;
        float scale = 1.0f;

        // Only popups taller than twice the usable height shrink. With a height of 1136 and a
        // popup of 3000, scale = 1.8 × 1136 / 3000 ≈ 0.68.
        if (objHeight > 2 * _screenHeight)
        {
            scale = 1.8f * _screenHeight / objHeight;
            objPopup.transform.localScale = new Vector3(scale, scale, 1);
        }

        var newPos = (Vector3)_config.ScreenCenter();
        if (Ycorrection != 0)
        {
            newPos.y += Ycorrection;
        }

        // The bounds' minimum plus half its size is its centre, so this offset moves the popup's
        // centre onto the target point, divided by scale when needCorrection is set.
        var pos = objPopup.transform.position + (newPos/(needCorrection ? scale : 1) - objBounds.min) - objBounds.size/2;

        if (modal)
        {
            var collider = objPopup.AddComponent<BoxCollider>();
            // The collider spans 1.5 times the screen size and sits half a depth step past the
            // popup's far z.
            var colliderSize = (Vector3) (_config.ScreenSize()*1.5f);
            var colliderCenter = objBounds.center;
            colliderCenter.z = objBounds.max.z + _popupDepthStep/2;
            // The centre is given relative to the popup's original position because a BoxCollider
            // centre is local.
            collider.center = colliderCenter - popupPos;
            collider.size = colliderSize;
        }

        if (createBack)
        {
            var windowBack = _config.CreateWindowBack();
            if (windowBack != null)
            {
                var backTrans = windowBack.transform;
                backTrans.parent = objPopup.transform;
                var backPos = objBounds.center - popupPos;
                backPos.y -= Ycorrection;
                backTrans.position = backPos;
                // Reapplies scale to the backdrop's local x and y when needCorrection is set, and
                // fixes its local z at 0.1.
                backTrans.localPosition = new Vector3(backTrans.localPosition.x * (needCorrection ? scale : 1), backTrans.localPosition.y * (needCorrection ? scale : 1), 0.1f);
				windowBack.SetActive(true);
            }

        }

        var lastDepth = GetLastDepth();
        Debug.Log("last depth: " + lastDepth);

        // Each popup goes one step past the previous depth. A first popup with z bounds 0..0 gets
        // pos.z = -495 - 0 - 1 = -496, and the next gets -497.
        pos.z = lastDepth - objBounds.max.z - _popupDepthStep;
        var popupDepth = pos.z + objBounds.min.z;
        objPopup.transform.position = pos;

        var popup = new Popup(objPopup, popupDepth);
		_popups.Add(popup);
   }

    private float GetLastDepth()
    {
        if (_popups.Count > 0)
        {
            return _popups[_popups.Count - 1].Depth;
        }

        return _startDepth;
    }

    public void ClosePopup(GameObject popupObject)
    {
        // An object that is not tracked is ignored.
        var popup = _popups.Find(p => p.GameObject == popupObject);
        if (popup != null)
        {
            _popups.Remove(popup);
            Object.Destroy(popup.GameObject);
            Resources.UnloadUnusedAssets();
        }
    }

    public void CloseAllPopups()
    {
        while (IsActive)
        {
            // Each call removes index 0, so the loop ends once the list is empty.
            ClosePopup(_popups[0].GameObject);
        }
    }

    private class Popup
    {
        public readonly GameObject GameObject;
        public readonly float Depth;

        public Popup(GameObject gameObject, float popupDepth)
        {
            GameObject = gameObject;
            Depth = popupDepth;
        }
    }
}
