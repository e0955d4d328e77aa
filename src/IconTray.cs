/*
 * Slides a RectTransform between a hidden position (raised by its own height) and the anchored
 * origin. Each frame Lerp moves it a fraction animateSpeed × deltaTime of the remaining gap, so
 * the motion slows near the end; Reset snaps it closed.
 */
using UnityEngine;

public class IconTray : MonoBehaviour {

    public RectTransform icons;
    public float animateSpeed;


    private bool open = false;
    public bool Open { get { return open; } }

    private Vector2 closedPos;
    private Vector2 openPos = Vector2.zero;

    void Start() {
        closedPos = new Vector2(0, icons.rect.height);
        icons.anchoredPosition = closedPos;
    }

    void Update() {
        icons.anchoredPosition = Vector2.Lerp(icons.anchoredPosition, open ? openPos : closedPos,
            animateSpeed * Time.deltaTime);
    }

    public void Switch() {
        open = !open;
    }

    public void Reset() {
        open = false;
        icons.anchoredPosition = closedPos;
    }
}
