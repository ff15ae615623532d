// Stand-in for the on-screen joystick asset: ETCJoystick, driven by pointer down, drag and up.
// onMove carries the pointer's offset from the joystick's centre divided by half its size, at most
// 1 long; the thumb follows it.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ETCJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public class OnTouchStartHandler : UnityEvent { }
    public class OnMoveHandler : UnityEvent<Vector2> { }
    public class OnTouchUpHandler : UnityEvent { }

    public OnTouchStartHandler onTouchStart = new OnTouchStartHandler();
    public OnMoveHandler onMove = new OnMoveHandler();
    public OnTouchUpHandler onTouchUp = new OnTouchUpHandler();
    public RectTransform thumb;
    public Canvas CachedRootCanvas;

    public void OnPointerDown(PointerEventData eventData) { onTouchStart.Invoke(); }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 half = this.rectTransform().sizeDelta / 2;
        Vector2 d = eventData.position - (Vector2)transform.position;
        var offset = new Vector2(half.x == 0 ? 0 : d.x / half.x, half.y == 0 ? 0 : d.y / half.y);
        if (offset.magnitude > 1) offset = offset / offset.magnitude;
        if (thumb != null) thumb.localPosition = new Vector3(offset.x * half.x, offset.y * half.y, 0);
        onMove.Invoke(offset);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (thumb != null) thumb.localPosition = Vector3.zero;
        onTouchUp.Invoke();
    }
}

public static class ETCExtensions
{
    public static RectTransform rectTransform(this Component cp) { return cp.transform as RectTransform; }
}
