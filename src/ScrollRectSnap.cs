/*
 * Snaps a ScrollRect to evenly spaced normalized positions, one per page. Awake builds the points.
 * A drag records the page it began nearest, any drag motion cancels snapping, and the end of the
 * drag picks a target that Update then eases toward. Button methods step one page, SetPanel jumps
 * straight to a page, and GetScrolling reports which two pages the view sits between.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Put this script on an object with a Rect Mask component and a Scroll Rect component. Put the scroll rect as the parent of your scrollable content
// For horizontal snaps, make sure the Horizontal Layout Group has a width greater than the mask, this is so it will scroll

public class ScrollRectSnap : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

    [Tooltip("how many screens or pages are there within the content (steps)")]
    public int screens = 1;
    private float[] points;
    [Tooltip("Snap horizontally")]
    public bool snapInH = true;
    [Tooltip("Snap vertically")]
    public bool snapInV = true;
    [Tooltip("How quickly the GUI snaps to each panel")]
    public float snapSpeed;

    public float inertiaCutoffMagnitude; // beyond this magnitude, snap will not take effect with regards to direction, allows for inertia-esque behaviour

    private float stepSize;
    private ScrollRect scroll;
    private bool LerpH = false;
    private float targetH = 0;

    private bool LerpV = false;
    private float targetV = 0;
    private int dragStartNearest;
    private bool dragging;

    private bool scrolling;

    void Awake()
    {
        scroll = gameObject.GetComponent<ScrollRect>();
        scroll.inertia = true;
        scroll.horizontalNormalizedPosition = 0;
        if (screens > 0)
        {
            points = new float[screens];
            // Points span 0 to 1: screens 4 gives stepSize 1/3 and points 0, 0.333, 0.667 and 1,
            // while screens 1 gives the single point 0.
            stepSize = 1f / Mathf.Max(1, screens - 1);
            for (int i = 0; i < screens; i++)
            {
                points[i] = i * stepSize;
            }

        }
        else
        {
            points = new float[] { 0 };
        }
    
    }

    void Update()
    {
        if (LerpH)
        {
            // Each frame closes a fixed fraction of the remaining gap, so the motion slows near
            // the target; Approximately then lands it exactly and stops the snap.
            scroll.horizontalNormalizedPosition = Mathf.Lerp(scroll.horizontalNormalizedPosition, targetH, snapSpeed * Time.deltaTime);
            if (Mathf.Approximately(scroll.horizontalNormalizedPosition, targetH))
            {
                scroll.horizontalNormalizedPosition = targetH;
                LerpH = false;
            }
        }
        if (LerpV)
        {
            scroll.verticalNormalizedPosition = Mathf.Lerp(scroll.verticalNormalizedPosition, targetV, snapSpeed * Time.deltaTime);
            if (Mathf.Approximately(scroll.verticalNormalizedPosition, targetV))
            {
                scroll.verticalNormalizedPosition = targetV;
                LerpV = false;
            }
        }


    }

    public void OnEndDrag(PointerEventData eventData)
    {
        dragging = false;
        int nearestPoint = FindNearest(scroll.horizontalNormalizedPosition, points);
        // A quick flick that never got nearer another page still moves one page when its speed
        // beats the cutoff; comparing squared values avoids a square root. Example: with four
        // pages, a drag that began at 0.333 and ended at 0.4 with velocity.x -500 and cutoff 100
        // now targets page 2 at 0.667.
        if (nearestPoint == dragStartNearest)
        {
            if (scroll.velocity.sqrMagnitude > inertiaCutoffMagnitude * inertiaCutoffMagnitude)
            {
                // Negative x velocity means the content is moving left, which brings the next page
                // into view.
                if (scroll.velocity.x < 0)
                {
                    nearestPoint = dragStartNearest + 1;
                }
                else if (scroll.velocity.x > 0)
                {
                    nearestPoint = dragStartNearest - 1;
                }
                nearestPoint = Mathf.Clamp(nearestPoint, 0, points.Length - 1);
            }
        }
        if (scroll.horizontal && snapInH)
        {
            // Only positions strictly between the two ends are snapped; at 0, at 1 or beyond them,
            // nothing is targeted.
            if ((scroll.horizontalNormalizedPosition > 0) && (scroll.horizontalNormalizedPosition < 1))
            {
                targetH = points[nearestPoint];
                LerpH = true;
            }
        }
        if (scroll.vertical && snapInV)
        {
            if ((scroll.verticalNormalizedPosition > 0) && (scroll.verticalNormalizedPosition < 1))
            {
                // Vertical snapping takes the plain nearest point with no flick handling and
                // shares the horizontal point list.
                targetV = points[FindNearest(scroll.verticalNormalizedPosition, points)];
                LerpV = true;
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragStartNearest = FindNearest(scroll.horizontalNormalizedPosition, points);
        dragging = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        LerpH = false;
        LerpV = false;
    }

    void SwitchPanel(bool right)
    {
        if (!dragging)
        {
            int target = FindNearest(scroll.horizontalNormalizedPosition, points);
            // Ignored mid-drag. Otherwise it steps one stepSize from the nearest point and clamps
            // to 0..1, so with four pages at 0.667 NextPanel targets 1, and calling it again stays
            // at 1.
            targetH = points[target] + (right ? stepSize : -stepSize);
            targetH = Mathf.Clamp01(targetH);
            LerpH = true;
        }
    }

    public void PreviousPanel()
    {
        SwitchPanel(false);
    }

    public void NextPanel()
    {
        SwitchPanel(true);
    }

    public void SetPanel(int panelNo)
    {
        float target = points[Mathf.Clamp(panelNo, 0, points.Length - 1)];
        // Jumps at once without easing; out-of-range numbers clamp to the first or last page.
        scroll.horizontalNormalizedPosition = targetH = target;
        targetH = points[Mathf.Clamp(panelNo, 0, points.Length - 1)];
    }

    public int GetPanel()
    {
        // One-based: a view at 0.333 with four pages reports 2.
        return FindNearest(scroll.horizontalNormalizedPosition, points) + 1;
    }

    public int GetTotalPanels()
    {
        return points.Length;
    }
    private int FindNearest(float f, float[] array)
    {
        float distance = Mathf.Infinity;
        int output = 0;
        for (int index = 0; index < array.Length; index++)
        {
            // The strict less-than keeps the lower index on ties; an empty array yields 0.
            if (Mathf.Abs(array[index] - f) < distance)
            {
                distance = Mathf.Abs(array[index] - f);
                output = index;
            }
        }
        return output;
    }

    public bool GetScrolling()
    {
        int left = 0;
        int right = 0;
        float proportion = 0;
        return GetScrolling(ref left, ref right, ref proportion);
    }

    public bool GetScrolling(ref int left, ref int right, ref float proportion)
    {
        int nearest = FindNearest(scroll.horizontalNormalizedPosition, points);
        float diff = scroll.horizontalNormalizedPosition - points[nearest];
        // Within 0.01 of a point counts as settled and returns false. With four pages at 0.4,
        // nearest is 1 and diff is 0.067, giving left 1, right 2 and proportion 0.067 / 0.333 ≈
        // 0.2. At 0.3 diff is negative, giving left 0, right 1 and proportion 0.9.
        if (Mathf.Abs(diff) > 0.01f)
        {
            bool directionRight = diff > 0 ? true : false;
            if (directionRight)
            {
                left = nearest;
                right = nearest + 1;
            }
            else
            {
                right = nearest;
                left = Mathf.Max(0, nearest - 1);
            }
            float rightDist = scroll.horizontalNormalizedPosition - points[left];
            proportion = rightDist / stepSize;
            return true;
        }
        return false;
    }
}
