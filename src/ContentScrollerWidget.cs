/*
 * Scrolls a horizontal ScrollRect by 0.6 of its normalized range per button press, clamped to
 * 0..1, starting at the left edge. From 0.7, a right press lands on 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ContentScrollerWidget : MonoBehaviour
{
    public ScrollRect scrollRect;
    public GameObject gridScrollRight;
    public GameObject gridScrollLeft;

    private void Awake()
    {
        if (scrollRect == null)
        {
            scrollRect = GetComponent<ScrollRect>();
        }
    }

    private void Start()
    {
        scrollRect.horizontalNormalizedPosition = 0;
    }

    public void OnScrollRightPressed()
    {
        float horizontalValue = scrollRect.horizontalNormalizedPosition;

        // With time slowed or stopped, the position jumps instead, since DOTween runs tweens on
        // scaled time by default and they would crawl or stall.
        if (Time.timeScale < 1)
        {
            scrollRect.horizontalNormalizedPosition = Mathf.Clamp01(horizontalValue + 0.6f);

            return;
        }

        // The target comes from the position at the moment of the press, while the tween starts
        // from the live position.
        DOTween.To(() => scrollRect.horizontalNormalizedPosition,
                    x => scrollRect.horizontalNormalizedPosition = x,
                    Mathf.Clamp01(horizontalValue + 0.6f), 0.5f)
                .SetEase(Ease.OutCubic)
                .OnUpdate(() => { });
    }

    public void OnScrollLeftPressed()
    {
        float horizontalValue = scrollRect.horizontalNormalizedPosition;

        if (Time.timeScale < 1)
        {
            scrollRect.horizontalNormalizedPosition = Mathf.Clamp01(horizontalValue - 0.6f);

            return;
        }

        DOTween.To(() => scrollRect.horizontalNormalizedPosition,
                   x => scrollRect.horizontalNormalizedPosition = x,
                   Mathf.Clamp01(horizontalValue - 0.6f), 0.5f)
                .SetEase(Ease.OutCubic);
    }
}
