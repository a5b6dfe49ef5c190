/*
 * Coroutine tweens for a transform's position, rotation and local scale, with one tracked routine
 * per channel. A public starter builds an iterator, stores it in that channel's field and starts
 * it. Each finite routine optionally waits, calls the begin callback, advances a Timer by
 * Time.deltaTime each frame, snaps to the exact target when the timer fires, calls the end
 * callback and clears its field. The Stop methods halt the stored iterator and null the field, and
 * the Moving, Rotating and Scaling flags read that field. Easing comes either from a MyMath easing
 * function applied per axis or from an AnimationCurve sampled through an unclamped lerp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Tweening : MonoBehaviour {

    /// <summary>
    /// Callbacks take no arguments; every routine skips them when they are null.
    /// </summary>
    public delegate void TweenBeginFunction();
    public delegate void TweenEndFunction();

    /// <summary>
    /// Each field holds the tracked iterator for its channel, or null when the channel is idle;
    /// StopCoroutine needs this same instance to halt it.
    /// </summary>
    private IEnumerator _moveRoutine;
    private IEnumerator _rotateRoutine;
    private IEnumerator _scaleRoutine;

    #region Properties

    public bool InterpolatingAnything => (_moveRoutine != null || _rotateRoutine != null || _scaleRoutine != null);
    public bool Moving => _moveRoutine != null;
    public bool Rotating => _rotateRoutine != null;
    public bool Scaling => _scaleRoutine != null;
    #endregion
    /// <summary>
    /// Each Stop method does nothing when its channel is already idle, so this can be called at any
    /// time.
    /// </summary>
    public void StopInterpolatings() {

        StopRotate();
        StopMove();
        StopScale();
    }

    #region Rotation
    public void StopRotate() {
        if(_rotateRoutine != null) {
            StopCoroutine(_rotateRoutine);
            _rotateRoutine = null;
        }
    }
    /// <summary>
    /// Replaces any running rotation. StartCoroutine runs the routine up to its first yield at
    /// once, so the begin callback fires before this returns.
    /// </summary>
    public void RotateTo(Quaternion target, float time, TweenBeginFunction beginFunction = null, TweenEndFunction endFunction = null) {

        StopRotate();

        _rotateRoutine = RotateToRoutine(time, target, beginFunction, endFunction);
        StartCoroutine(_rotateRoutine);

    }
    private IEnumerator RotateToRoutine(float time, Quaternion target, TweenBeginFunction beginFunction, TweenEndFunction endFunction) {

        if (beginFunction != null) {
            beginFunction();
        }

        // With a time of 0 the first Tick already returns true, so the rotation snaps to the
        // target and the end callback runs inside StartCoroutine, with no frame spent.
        QUAVIRA.Timer timer = new QUAVIRA.Timer(time);
        while (!timer.Tick(Time.deltaTime)) {

            // Slerps from the current rotation rather than a fixed start, so each frame covers the
            // Percent fraction of the remaining angle; at Percent 0.5 it moves halfway from
            // wherever it is now.
            transform.rotation = Quaternion.Slerp(transform.rotation, target, timer.Percent);
            yield return null;
        }

        // Tick returns true on the frame that passes the time and that frame skips interpolation,
        // so this snap closes the remaining gap.
        transform.rotation = target;

        if (endFunction != null) {
            endFunction();
        }

        // Clearing the field marks the channel idle for Rotating and InterpolatingAnything.
        _rotateRoutine = null;
    }

    #endregion

    #region Movements
    public void StopMove() {
        if (_moveRoutine != null) {
            StopCoroutine(_moveRoutine);
            _moveRoutine = null;
        }
    }
    /// <summary>
    /// The space argument decides whether world or local position is read and written; the easing
    /// type picks the per-axis function.
    /// </summary>
    public void MoveTo(Vector3 target, float time, Space space = Space.World, MyMath.EaseType type = MyMath.EaseType.Linear, TweenBeginFunction beginFunction = null, TweenEndFunction endFunction = null) {

        StopMove();

        _moveRoutine = MoveToRoutine(time, target, space, type, beginFunction, endFunction);
        StartCoroutine(_moveRoutine);
    }
    private IEnumerator MoveToRoutine(float time, Vector3 target, Space space, MyMath.EaseType type, TweenBeginFunction beginFunction, TweenEndFunction endFunction) {

        if (beginFunction != null) {
            beginFunction();
        }

        MyMath.EasingFunction function = MyMath.GetEasingFunction(type);

        QUAVIRA.Timer timer = new QUAVIRA.Timer(time);

        // Start is read after the begin callback, so a callback that moves the object changes
        // where the tween starts.
        Vector3 start = (space == Space.World) ? transform.position : transform.localPosition;
        Vector3 position = Vector3.zero;
        while (!timer.Tick(Time.deltaTime)) {

            // Every axis uses the same function and the same Percent, and the snap below sets all
            // three axes to the target together.
            position.x = function(start.x, target.x, timer.Percent);
            position.y = function(start.y, target.y, timer.Percent);
            position.z = function(start.z, target.z, timer.Percent);

            if (space == Space.Self) {
                transform.localPosition = position;
            }
            else {
                transform.position = position;
            }

            yield return null;
        }

        // Writes the exact target in the same space the tween used.
        if (space == Space.Self) {
            transform.localPosition = target;
        }
        else {
            transform.position = target;
        }

        if (endFunction != null) {
            endFunction();
        }

        _moveRoutine = null;
    }

    /// <summary>
    /// The curve maps Percent to an interpolation factor instead of an easing type; this overload
    /// stops any running move first.
    /// </summary>
    public void MoveTo(Vector3 target, float time, Space space, AnimationCurve curve, TweenBeginFunction beginFunction = null, TweenEndFunction endFunction = null) {

        StopMove();

        _moveRoutine = MoveToCurveRoutine(target, time, 0f, space, curve, beginFunction, endFunction);
        StartCoroutine(_moveRoutine);
    }
    /// <summary>
    /// Unlike MoveTo, this does not stop a running move first; it only overwrites the field, so a
    /// later StopMove halts just this routine.
    /// </summary>
    public void MoveToDelay(Vector3 target, float time, float delayTime, Space space, AnimationCurve curve, TweenBeginFunction beginFunction = null, TweenEndFunction endFunction = null) {

        _moveRoutine = MoveToCurveRoutine(target, time, delayTime, space, curve, beginFunction, endFunction);
        StartCoroutine(_moveRoutine);
    }
    private IEnumerator MoveToCurveRoutine(Vector3 target, float time, float delayTime, Space space, AnimationCurve curve, TweenBeginFunction beginFunction = null, TweenEndFunction endFunction = null) {

        // The delay runs before the begin callback and before the start is read, so the tween
        // starts from wherever the object is when the delay ends.
        if(delayTime > 0f) {
            yield return new WaitForSeconds(delayTime);
        }

        if (beginFunction != null) {
            beginFunction();
        }

        QUAVIRA.Timer timer = new QUAVIRA.Timer(time);
        Vector3 start = (space == Space.World) ? transform.position : transform.localPosition;

        Vector3 position = Vector3.zero;

        while (!timer.Tick(Time.deltaTime)) {
            // LerpUnclamped lets curve values outside 0..1 overshoot: with start 0, target 10 and
            // curve value 1.2, the position is 12.
            position = Vector3.LerpUnclamped(start, target, curve.Evaluate(timer.Percent));

            if (space == Space.Self) {
                transform.localPosition = position;
            }
            else {
                transform.position = position;
            }

            yield return null;
        }

        if (space == Space.Self) {
            transform.localPosition = target;
        }
        else {
            transform.position = target;
        }

        if (endFunction != null) {
            endFunction();
        }

        _moveRoutine = null;
    }

    /// <summary>
    /// Moves in two legs of half of totalTime each: first across x and z at the current height,
    /// then along y to the target. World space only.
    /// </summary>
    public void MoveToHorizontalAndVertical(Vector3 target, float totalTime, MyMath.EaseType type = MyMath.EaseType.Linear, TweenBeginFunction beginFunction = null, TweenEndFunction endFunction = null) {

        StopMove();

        _moveRoutine = MoveToHorizontalAndVerticalRoutine(totalTime, target, type, beginFunction, endFunction);
        StartCoroutine(_moveRoutine);
    }
    private IEnumerator MoveToHorizontalAndVerticalRoutine(float totalTime, Vector3 target, MyMath.EaseType type, TweenBeginFunction beginFunction, TweenEndFunction endFunction) {

        if (beginFunction != null) {
            beginFunction();
        }

        MyMath.EasingFunction function = MyMath.GetEasingFunction(type);

        // The first leg's goal keeps the current y and takes the target's x and z.
        Vector3 targetPosXZ = transform.position;
        targetPosXZ.x = target.x;
        targetPosXZ.z = target.z;

        Vector3 start = transform.position;
        Vector3 easingPos = Vector3.zero;

        // Each leg gets half the total, so a totalTime of 2 gives a 1-second timer that both legs
        // reuse.
        QUAVIRA.Timer timer = new QUAVIRA.Timer(totalTime * 0.5f);


        while (!timer.Tick(Time.deltaTime)) {

            easingPos.x = function(start.x, targetPosXZ.x, timer.Percent);
            easingPos.y = function(start.y, targetPosXZ.y, timer.Percent);
            easingPos.z = function(start.z, targetPosXZ.z, timer.Percent);

            transform.position = easingPos;
            yield return null;
        }

        transform.position = targetPosXZ;
        // Reset drops the overshoot that Tick carried over, so the second leg starts from zero.
        timer.Reset();

        Vector3 targetPosY = target;

        // After the snap, x and z already equal the target's, so this leg changes only y.
        start = transform.position;

        while (!timer.Tick(Time.deltaTime)) {

            easingPos.x = function(start.x, targetPosY.x, timer.Percent);
            easingPos.y = function(start.y, targetPosY.y, timer.Percent);
            easingPos.z = function(start.z, targetPosY.z, timer.Percent);

            transform.position = easingPos;

            yield return null;
        }

        transform.position = target;

        if (endFunction != null) {
            endFunction();
        }

        _moveRoutine = null;
    }


    /// <summary>
    /// Amount is in the object's local space: TransformPoint turns it into a world target, so
    /// rotation and scale affect the distance. For example, amount (1,0,0) on an unrotated object
    /// scaled 2 moves it 2 units along world x.
    /// </summary>
    public void MoveBy(Vector3 amount, float time, MyMath.EaseType type = MyMath.EaseType.Linear, TweenBeginFunction beginFunction = null, TweenEndFunction endFunction = null) {

        StopMove();

        _moveRoutine = MoveByRoutine(amount, time, 0f, type, beginFunction, endFunction);
        StartCoroutine(_moveRoutine);
    }
    /// <summary>
    /// Does not stop a running move first; it only replaces the tracked routine.
    /// </summary>
    public void MoveByDelay(Vector3 amount, float time, float delayTime, MyMath.EaseType type = MyMath.EaseType.Linear, TweenBeginFunction beginFunction = null, TweenEndFunction endFunction = null) {

        _moveRoutine = MoveByRoutine(amount, time, delayTime, type, beginFunction, endFunction);
        StartCoroutine(_moveRoutine);
    }

    private IEnumerator MoveByRoutine(Vector3 amount, float time, float delayTime, MyMath.EaseType type, TweenBeginFunction beginFunction, TweenEndFunction endFunction) {

        if(delayTime > 0f) {
            yield return new WaitForSeconds(delayTime);
        }

        if (beginFunction != null) {
            beginFunction();
        }

        MyMath.EasingFunction function = MyMath.GetEasingFunction(type);

        QUAVIRA.Timer timer = new QUAVIRA.Timer(time);
        Vector3 start = transform.position;
        // The target is computed after the delay and the begin callback, from the transform as it
        // is at that moment.
        Vector3 target = transform.TransformPoint(amount);
        Vector3 position = Vector3.zero;

        while (!timer.Tick(Time.deltaTime)) {

            position.x = function(start.x, target.x, timer.Percent);
            position.y = function(start.y, target.y, timer.Percent);
            position.z = function(start.z, target.z, timer.Percent);

            transform.position = position;
            yield return null;
        }

        transform.position = target;

        if (endFunction != null) {
            endFunction();
        }

        _moveRoutine = null;
    }

    /// <summary>
    /// Loops without end between the current position and position plus amount, with amount a world
    /// offset here, unlike MoveBy. It takes no callbacks and never clears the field, so Moving
    /// stays true until StopMove or StopInterpolatings.
    /// </summary>
    public void MoveByPingpong(Vector3 amount, float time, float delay = 0f, MyMath.EaseType type = MyMath.EaseType.Linear) {

        StopMove();

        _moveRoutine = MoveByPingpongRoutine(amount, time, delay, type);
        StartCoroutine(_moveRoutine);

    }
    private IEnumerator MoveByPingpongRoutine(Vector3 amount, float time, float delay, MyMath.EaseType type) {

        if (delay > 0f) {
            yield return new WaitForSeconds(delay);
        }

        QUAVIRA.Timer timer = new QUAVIRA.Timer(time);
        Vector3 start = transform.position;
        Vector3 target = start + amount;

        MyMath.EasingFunction function = MyMath.GetEasingFunction(type);

        int direction = 1;

        Vector3 position = Vector3.zero;

        while (true) {

            // When a leg finishes, the object snaps to that leg's end, the direction flips, and
            // Reset drops the overshoot so the next leg starts at zero.
            if (timer.Tick(Time.deltaTime)) {

                if(direction == 1) {
                    transform.position = target;
                }
                else if(direction == -1) {
                    transform.position = start;
                }
                
                direction *= -1;

                timer.Reset();
            }

            // Direction 1 eases from start to target, and direction -1 eases from target back to
            // start with the same function.
            if(direction == 1) {
                position.x = function(start.x, target.x, timer.Percent);
                position.y = function(start.y, target.y, timer.Percent);
                position.z = function(start.z, target.z, timer.Percent);
            }
            else if(direction == -1) {
                position.x = function(target.x, start.x, timer.Percent);
                position.y = function(target.y, start.y, timer.Percent);
                position.z = function(target.z, start.z, timer.Percent);
            }

            // On a flip frame this overwrites the snap with the new leg evaluated at Percent 0.
            transform.position = position;
            yield return null;
        }
    }


    /// <summary>
    /// Local-space amount as in MoveBy, with an easing curve and a delay; it does not stop a
    /// running move first.
    /// </summary>
    public void MoveBy(Vector3 amount, float time, float delayTime, AnimationCurve curve, TweenBeginFunction beginFunction = null, TweenEndFunction endFunction = null) {

        _moveRoutine = MoveByDelayWithCurveRoutine(amount, time, delayTime, curve, beginFunction, endFunction);
        StartCoroutine(_moveRoutine);
    }
    private IEnumerator MoveByDelayWithCurveRoutine(Vector3 amount, float time, float delayTime, AnimationCurve curve, TweenBeginFunction beginFunction, TweenEndFunction endFunction) {

        if (delayTime > 0f) {
            yield return new WaitForSeconds(delayTime);
        }

        if (beginFunction != null) {
            beginFunction();
        }

        QUAVIRA.Timer timer = new QUAVIRA.Timer(time);
        Vector3 start = transform.position;
        Vector3 target = transform.TransformPoint(amount);

        while (!timer.Tick(Time.deltaTime)) {
            // Unclamped lerp, so curve values above 1 or below 0 carry the object past either end.
            transform.position = Vector3.LerpUnclamped(start, target, curve.Evaluate(timer.Percent));
            yield return null;
        }

        transform.position = target;

        if (endFunction != null) {
            endFunction();
        }

        _moveRoutine = null;
    }
    #endregion

    #region Scale

    public void StopScale() {
        if (_scaleRoutine != null) {
            StopCoroutine(_scaleRoutine);
            _scaleRoutine = null;
        }
    }
    /// <summary>
    /// Tweens localScale, so the result is relative to the parent's scale; any running scale tween
    /// is stopped first.
    /// </summary>
    public void ScaleTo(Vector3 target, float time, MyMath.EaseType type = MyMath.EaseType.Linear, TweenBeginFunction beginFunction = null, TweenEndFunction endFunction = null) {

        StopScale();

        _scaleRoutine = ScaleToRoutine(target, time, 0f, type, beginFunction, endFunction);
        StartCoroutine(_scaleRoutine);
    }
    /// <summary>
    /// Does not stop a running scale first; it only overwrites the tracked routine.
    /// </summary>
    public void ScaleToDelay(Vector3 target, float time, float delayTime, MyMath.EaseType type = MyMath.EaseType.Linear, TweenBeginFunction beginFunction = null, TweenEndFunction endFunction = null) {

        _scaleRoutine = ScaleToRoutine(target, time, delayTime, type, beginFunction, endFunction);
        StartCoroutine(_scaleRoutine);
    }

    public void ScaleTo(Vector3 target, float time, AnimationCurve curve, TweenBeginFunction beginFunction = null, TweenEndFunction endFunction = null) {

        // Stop interpolating if necessary.
        StopScale();

        _scaleRoutine = ScaleToWithCurveRoutine(target, time, 0f, curve, beginFunction, endFunction);
        StartCoroutine(_scaleRoutine);
    }
    public void ScaleToDelay(Vector3 target, float time, float delay, AnimationCurve curve, TweenBeginFunction beginFunction = null, TweenEndFunction endFunction = null) {

        _scaleRoutine = ScaleToWithCurveRoutine(target, time, delay, curve, beginFunction, endFunction);
        StartCoroutine(_scaleRoutine);
    }

    /// <summary>
    /// Runs in the same order as the move routines: the delay, then the begin callback, then the
    /// start read from the current localScale.
    /// </summary>
    private IEnumerator ScaleToRoutine(Vector3 target, float time, float delayTime, MyMath.EaseType type, TweenBeginFunction beginFunction, TweenEndFunction endFunction) {

        if (delayTime > 0f) {
            yield return new WaitForSeconds(delayTime);
        }

        if (beginFunction != null) {
            beginFunction();
        }

        MyMath.EasingFunction function = MyMath.GetEasingFunction(type);

        QUAVIRA.Timer timer = new QUAVIRA.Timer(time);

        Vector3 start = transform.localScale;
        Vector3 easingScale = Vector3.zero;

        while (!timer.Tick(Time.deltaTime)) {

            easingScale.x = function(start.x, target.x, timer.Percent);
            easingScale.y = function(start.y, target.y, timer.Percent);
            easingScale.z = function(start.z, target.z, timer.Percent);

            transform.localScale = easingScale;

            yield return null;
        }

        transform.localScale = target;

        if (endFunction != null) {
            endFunction();
        }

        _scaleRoutine = null;
    }
    private IEnumerator ScaleToWithCurveRoutine(Vector3 target, float time, float delayTime, AnimationCurve curve, TweenBeginFunction beginFunction, TweenEndFunction endFunction) {

        if (delayTime > 0f) {
            yield return new WaitForSeconds(delayTime);
        }

        if (beginFunction != null) {
            beginFunction();
        }

        QUAVIRA.Timer timer = new QUAVIRA.Timer(time);
        Vector3 start = transform.localScale;

        while (!timer.Tick(Time.deltaTime)) {
            // A curve value of 0 keeps the start scale, 1 gives the target, and values outside
            // that range overshoot through the unclamped lerp.
            transform.localScale = Vector3.LerpUnclamped(start, target, curve.Evaluate(timer.Percent));
            yield return null;
        }

        // Snaps to the exact target, because the finishing frame skips interpolation.
        transform.localScale = target;

        if (endFunction != null) {
            endFunction();
        }

        // Clearing the field lets Scaling report false and keeps StopScale from halting a finished
        // routine.
        _scaleRoutine = null;
    }
    #endregion
}
