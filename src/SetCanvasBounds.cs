/*
 * Fits the attached RectTransform to the screen's safe area once on start, widened sideways, by
 * turning the area's pixel corners into anchor fractions of the screen size.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetCanvasBounds : MonoBehaviour
{

    private RectTransform panel;
    private Rect lastSafeArea = new Rect(0, 0, 0, 0);

    void ApplySafeArea(Rect area)
    {
        var anchorMin = area.position;
        var anchorMax = area.position + area.size;
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;

        panel.anchorMin = anchorMin;
        panel.anchorMax = anchorMax;

        lastSafeArea = area;
    }

    void Start()
    {

        panel = GetComponent<RectTransform>();

        if (!panel)
        {
            Debug.Log("No suitable panel for SetCanvasBounds");
            return;
        }
        Rect safeArea = Screen.safeArea;
        // A quarter of the left inset is added on each side, e.g. an xMin of 80 becomes 60 and
        // xMax grows by 20.
        float extraWidth = safeArea.xMin / 4;
        safeArea.xMin -= extraWidth;
        safeArea.xMax += extraWidth;
        if (safeArea != lastSafeArea)
        {
            ApplySafeArea(safeArea);
        }


    }

}
