/*
 * Fits this object's RectTransform anchors to the screen's safe area, checking every frame and
 * reapplying only when the reported rectangle changes.
 */
using UnityEngine;

public class SafeArea : MonoBehaviour
{
    RectTransform Panel;
    /// <summary>
    /// Starts as an empty rectangle, so the first nonempty safe area counts as a change and is
    /// applied.
    /// </summary>
    Rect LastSafeArea = new Rect(0, 0, 0, 0);

    void Awake()
    {
        Panel = GetComponent<RectTransform>();
        Refresh();
    }

    void Update()
    {
        Refresh();
    }

    void Refresh()
    {
        Rect safeArea = GetSafeArea();

        if (safeArea != LastSafeArea)
            ApplySafeArea(safeArea);
    }

    Rect GetSafeArea()
    {
        return Screen.safeArea;
    }
    void ApplySafeArea(Rect r)
    {
        LastSafeArea = r;

        // Convert safe area rectangle from absolute pixels to normalised anchor coordinates
        Vector2 anchorMin = r.position;
        Vector2 anchorMax = r.position + r.size;
        // Example: on a 2400-pixel-high screen, a safe area from y 100 to 2300 becomes anchors
        // 0.042 to 0.958.
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;
        Panel.anchorMin = anchorMin;
        Panel.anchorMax = anchorMax;
    }
}
