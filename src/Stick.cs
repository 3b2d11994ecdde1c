using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen joystick. delta is the pointer's offset from the stick's centre in radii, each axis
/// within -1..1, and zero once the pointer is released.
/// </summary>
public class Stick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    [SerializeField] private float radius = 100;
    public Vector2 delta;

    public void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 offset = (eventData.position - (Vector2)transform.position) / radius;
        delta = new Vector2(Mathf.Clamp(offset.x, -1, 1), Mathf.Clamp(offset.y, -1, 1));
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        delta = Vector2.zero;
    }
}
