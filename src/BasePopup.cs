/*
 * Popup base; Close asks the shared PopupManager to remove and destroy this popup's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasePopup : BaseUIBehaviour
{
    protected void Close()
    {
        PopupManager.Instance.ClosePopup(gameObject);
    }
}
