/*
 * Tilts a UI transform with DOTween while a pointer is held down, then tweens it back on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class RotateUI : MonoBehaviour,
    IPointerDownHandler, IPointerUpHandler {
    public Transform target;
    public Vector3 Offset = new Vector3(25, 0, 0);
    public float duration = 0.30f;
    Vector3 resetRotation;

    private void Awake() {
        if (target == null)
            target = transform;

        // Captured once in Awake, so release always returns to the startup rotation; Offset is an
        // absolute Euler target, not added to this.
        resetRotation = target.eulerAngles;
    }

    public void OnPointerDown(PointerEventData eventData) {
        target.DORotate(Offset, duration);
    }

    public void OnPointerUp(PointerEventData eventData) {
        target.DORotate(resetRotation, duration);
    }
}
