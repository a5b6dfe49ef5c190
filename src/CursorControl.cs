/*
 * Draws a custom cursor by moving a UI RectTransform to the mouse each frame and tweening its size
 * and colour on left press and release. A press animates toward _downScale and _downColor, and a
 * release animates back toward the normal values, each over _interTime seconds. Size and colour
 * each have at most one running coroutine: starting a new tween stops the old one, and the new one
 * begins from the current size or colour, so a quick release during the press animation reverses
 * smoothly from where it is.
 */
using UnityEngine;
using UnityEngine.UI;

using QUAVIRA;

public class CursorControl : MonoBehaviour
{
	/* FIELD */

	public RectTransform _cursor;
    private Image _cursorImage;
	public Texture2D _transparent;

	[Space]
	public Color _downColor;
	public Color _normalColor;
	public Vector2 _downScale = new Vector2(48, 48);
	public Vector2 _normalScale = new Vector2(58, 58);

	public float _interTime = 0.1f;

	private System.Collections.IEnumerator _sizeToRoutine = null;
	private System.Collections.IEnumerator _colorToRoutine = null;



    /* PROPERTY */

    public bool SizeToRunning
	{
		get { return _sizeToRoutine != null; }
	}

	public bool ColorToRunning
	{
		get { return _colorToRoutine != null; }
	}




	/* MONOBEHAVIOUR */

	private void Awake()
	{
		// The object starts inactive, so Update does nothing until other code activates it;
		// DontDestroyOnLoad keeps it across scene loads.
		gameObject.SetActive(false);
        _cursorImage = _cursor.GetComponent<Image>();
		DontDestroyOnLoad(gameObject);
	}

	private void Update()
	{
		_cursor.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);

		if (Input.GetMouseButtonDown(0)) {
			SizeTo(_downScale, _interTime, MyMath.EaseType.Linear);
			ColorTo(_downColor, _interTime, MyMath.EaseType.Linear);
		}
		if (Input.GetMouseButtonUp(0)) {
			SizeTo(_normalScale, _interTime, MyMath.EaseType.Linear);
			ColorTo(_normalColor, _interTime, MyMath.EaseType.Linear);
		}
	}



	/* FUNCTIONS */

	private void SizeTo(Vector2 target, float time, MyMath.EaseType easeType)
	{
		if (SizeToRunning) {
			// A stopped routine never reaches its own null reset, so the field is overwritten just
			// below instead.
			StopCoroutine(_sizeToRoutine);
		}
		_sizeToRoutine = SizeToRoutine(target, time, easeType);
		StartCoroutine(_sizeToRoutine);
	}

	private System.Collections.IEnumerator SizeToRoutine(Vector2 target, float time, MyMath.EaseType easeType)
	{
		QUAVIRA.Timer timer = new QUAVIRA.Timer(time);

		Vector2 start = _cursor.sizeDelta;
		while (!timer.Tick(Time.deltaTime)) {
			// easeType is not applied, so the change is always linear.
			_cursor.sizeDelta = Vector2.Lerp(start, target, timer.Percent);
			yield return null;
		}
		// Sets the exact target after the loop, since the last lerp step may stop short of it.
		_cursor.sizeDelta = target;

		_sizeToRoutine = null;
	}

	private void ColorTo(Color target, float time, MyMath.EaseType easeType)
	{
		if (ColorToRunning) {
			StopCoroutine(_colorToRoutine);
		}
		_colorToRoutine = ColorToRoutine(target, time, easeType);
		StartCoroutine(_colorToRoutine);
	}

	private System.Collections.IEnumerator ColorToRoutine(Color target, float time, MyMath.EaseType easeType)
	{
		QUAVIRA.Timer timer = new QUAVIRA.Timer(time);

		Color start = _cursorImage.color;
		while (!timer.Tick(Time.deltaTime)) {
			_cursorImage.color = Color.Lerp(start, target, timer.Percent);
			yield return null;
		}
		_cursorImage.color = target;

		_colorToRoutine = null;
	}
}
