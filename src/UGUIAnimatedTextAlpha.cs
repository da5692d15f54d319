/*
 * Each frame, copies the public Alpha into the alpha of the sibling Text's color, writing only
 * when Alpha moved at least 0.001 from the last applied value.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UGUIAnimatedTextAlpha : MonoBehaviour
{
    private Text _text;

    [HideInInspector]
    public float Alpha = 1;
    /// <summary>
    /// Starts at 1, so while Alpha stays 1 the Text keeps its own alpha.
    /// </summary>
    private float _oldAlpha = 1;

    void Awake()
    {
        _text = GetComponent<Text>();
    }

    private void UpdateAlpha()
    {
        if (Mathf.Abs(_oldAlpha - Alpha) < 0.001f)
        {
            return;
        }

        var textColor = _text.color;
        textColor.a = Alpha;
        _text.color = textColor;

        _oldAlpha = Alpha;
    }

    void Update()
    {
        UpdateAlpha();
    }
}
