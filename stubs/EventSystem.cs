// Stand-in for the Unity engine's EventSystem with a touch input module and UI and physics
// raycasters: it sends pointer-down/up and begin-drag/drag/end-drag to the handler on or above
// the object under the first touch, and answers IsPointerOverGameObject and RaycastAll.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Sends pointer and drag events from the first touch only, to the nearest object at or above
    /// the one that RaycastAll hit first at touch-down.
    /// </summary>
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public enum InputButton
        {
            Left,
            Right,
            Middle
        }

        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position;
        public InputButton button;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public float distance;
    }

    public class EventSystem : MonoBehaviour
    {
        const float DragThreshold = 10f;

        public static EventSystem current { get; private set; }

        GameObject _pressed;
        GameObject _dragTarget;
        Vector2 _pressPosition;
        bool _dragging;

        void OnEnable()
        {
            current = this;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            // The pointerId is ignored here and a fresh raycast is made at the mouse position, so
            // any UI rect or collider there counts; the engine instead checks the given pointer's
            // own event data.
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, results);
            return results.Count > 0;
        }

        /// <summary>UI elements under the point first, then colliders along the main camera's ray.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // Results are not sorted by depth or distance here, and raycastTarget is not checked,
            // unlike the engine's raycasters.
            foreach (var graphic in FindObjectsOfType<Graphic>())
            {
                if (graphic.enabled && graphic.transform is RectTransform rect && rect.Contains(eventData.position))
                {
                    raycastResults.Add(new RaycastResult { gameObject = graphic.gameObject });
                }
            }
            var camera = Camera.main;
            if (camera != null)
            {
                foreach (var hit in Physics.RaycastAll(camera.ScreenPointToRay(eventData.position), float.MaxValue, ~0))
                {
                    raycastResults.Add(new RaycastResult { gameObject = hit.collider.gameObject, distance = hit.distance });
                }
            }
        }

        void Update()
        {
            if (Input.touchCount == 0)
            {
                return;
            }
            var touch = Input.GetTouch(0);
            var data = new PointerEventData(this) { position = touch.position };
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    var results = new List<RaycastResult>();
                    RaycastAll(data, results);
                    _pressed = results.Count > 0 ? results[0].gameObject : null;
                    _dragTarget = Handler<IDragHandler>(_pressed);
                    _pressPosition = touch.position;
                    _dragging = false;
                    Send<IPointerDownHandler>(_pressed, h => h.OnPointerDown(data));
                    break;
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    if (!_dragging && _dragTarget != null && (touch.position - _pressPosition).magnitude >= DragThreshold)
                    {
                        _dragging = true;
                        Send<IBeginDragHandler>(_dragTarget, h => h.OnBeginDrag(data));
                    }
                    if (_dragging && touch.phase == TouchPhase.Moved)
                    {
                        Send<IDragHandler>(_dragTarget, h => h.OnDrag(data));
                    }
                    break;
                default:
                    Send<IPointerUpHandler>(_pressed, h => h.OnPointerUp(data));
                    if (_dragging)
                    {
                        Send<IEndDragHandler>(_dragTarget, h => h.OnEndDrag(data));
                    }
                    _pressed = _dragTarget = null;
                    _dragging = false;
                    break;
            }
        }

        static GameObject Handler<T>(GameObject go)
        {
            for (var t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                // Disabled behaviours still count here; the engine skips handlers that are not
                // active and enabled.
                if (t.gameObject.GetComponent<T>() != null)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        static void Send<T>(GameObject go, Action<T> send)
        {
            var target = Handler<T>(go);
            if (target != null)
            {
                foreach (var handler in target._components.OfType<T>().ToList())
                {
                    send(handler);
                }
            }
        }
    }
}
