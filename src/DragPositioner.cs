/*
 * Moves the attached BoardMover to follow the mouse during a drag, raycasting only against layer 9
 * to find the point under the cursor. The handlers ignore their PointerEventData and read
 * Input.mousePosition instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(BoardMover))]
public class DragPositioner : MonoBehaviour
{
	Vector2Int _startBoardPos;
	Vector3 _currentDraggingPos;
	BoardMover _mover;
	bool _isDragging = false;

	private void Awake()
	{
		_mover = GetComponent<BoardMover>();
	}

	public void OnDragStart(PointerEventData data)
	{
		_isDragging = true;

		Vector3? castedPoint = CastRayToPlane();

		if (castedPoint.HasValue) {
			_startBoardPos = castedPoint.Value.ToBoardVector2();
		}

		_mover.StartMove();
	}

	public void OnDrag(PointerEventData data)
	{
		Vector3? castedPoint = CastRayToPlane();

		if (castedPoint.HasValue) {
			_currentDraggingPos = castedPoint.Value;
		}
	}

	public void OnDrawgEnd(PointerEventData data)
	{
		_mover.SnapToCurrentPosition();

		_isDragging = false;
	}

	private void Update()
	{
		if (_isDragging) {
			// MoveTo runs every frame of the drag with the last point the ray hit; on frames where
			// the ray misses, the previous point is kept.
			_mover.MoveTo(_currentDraggingPos);
		}
	}

	private Vector3? CastRayToPlane()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(ray, out RaycastHit hit, 100f, 1 << 9)) {
			return hit.point;
		} else {
			return null;
		}
	}
}
