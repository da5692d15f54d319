/*
 * Base UI component that, on Awake, points every tk2dCameraAnchor under it at the scene's
 * tk2dCamera, and offers empty virtual lifecycle hooks for subclasses to override.
 */
using UnityEngine;

public class BaseUIBehaviour : AdvancedBehaviour
{
    protected virtual void Awake()
    {
        PrepareAnchors(this);
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    protected virtual void Update()
    {
    }

    public static void PrepareAnchors(MonoBehaviour b)
    {
		// Takes the first tk2dCamera found, so this throws if the scene has none.
		tk2dCamera tkCamera = (tk2dCamera)FindSceneObjectsOfType(typeof(tk2dCamera))[0];
		tk2dCameraAnchor[] anchors = b.GetComponentsInChildren<tk2dCameraAnchor>();
		foreach (tk2dCameraAnchor anchor in anchors)
		{
			anchor.AnchorCamera = tkCamera.camera;
		}
    }
}
