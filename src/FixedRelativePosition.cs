/*
 * Eases a UI element's anchored position each frame toward a stored origin, or toward that origin
 * shifted by OffectValue while a target is set. StartRevise supplies origin, target and direction,
 * and clearing the target eases it back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class FixedRelativePosition : MonoBehaviour
{
    public FixedRelativePosition OffectTarget;
    public RectTransform rect;
    public Vector2 OffectValue;
    public Vector2 OriginPosition;
    bool isRight;
    public float offectSpeed=50;
    // Start is called before the first frame update
    void Start()
    {
        rect = GetComponent<RectTransform>();
    }
    public void StartRevise(Vector2 pos, FixedRelativePosition target,bool lr)
    {
        isRight = lr;
        OriginPosition = pos;
        OffectTarget = target;
    }
    // Update is called once per frame
    void Update()
    {
        if(OffectTarget != null)
        {
            // Unscaled time keeps the easing moving when time scale is zero; Vector2.Lerp clamps
            // the factor, so at speed 50 a frame of 0.02 s snaps straight to the goal.
            rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition,  GetNowSpaceing(),offectSpeed * Time.unscaledDeltaTime);
        }
        else
        {
            rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, OriginPosition, offectSpeed * Time.unscaledDeltaTime);
        }
    }

    public Vector2 GetNowSpaceing()
    {
        // With origin (0, 0) and OffectValue (10, 5), right gives (10, 5) and left gives (-10,
        // -5).
        if (isRight)
            return new Vector2(OriginPosition.x + OffectValue.x, OriginPosition.y + OffectValue.y);
        else
            return new Vector2(OriginPosition.x - OffectValue.x, OriginPosition.y - OffectValue.y);
    }

    /// <summary>
    /// Offsets by half the scaled width: x 100, width 200, scale 1 gives 200 or 0.
    /// </summary>
    float GetXRealSpacing(RectTransform t, bool isRight)
    {
        if (isRight)
            return t.anchoredPosition.x + (t.sizeDelta.x * t.localScale.x * 0.5f);
        else
            return t.anchoredPosition.x - (t.sizeDelta.x * t.localScale.x * 0.5f);
    }
    float GetYRealSpacing(RectTransform t, bool isRight)
    {
        if (isRight)
            return t.anchoredPosition.y + (t.sizeDelta.y * t.localScale.y * 0.5f);
        else
            return t.anchoredPosition.y - (t.sizeDelta.y * t.localScale.y * 0.5f);
    }
}
