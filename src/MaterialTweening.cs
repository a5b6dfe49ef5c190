/*
 * Animates one color property of the renderer's material toward a target color over a set time
 * with a chosen easing curve, calling optional callbacks before and after. ColorTo starts the
 * coroutine and keeps its enumerator in _runningRoutine until it finishes.
 */
using System.Collections;
using UnityEngine;
using QUAVIRA;

public class MaterialTweening : MonoBehaviour
{
    Material _material;

    #region Initialization & Event Functions

    void Awake()
    {
        var meshRenderer = GetComponent<MeshRenderer>();
        // Uses sharedMaterial, so the color change shows on every renderer that uses this material
        // asset.
        _material = meshRenderer.sharedMaterial;
    }

    #endregion
    
    System.Collections.IEnumerator _runningRoutine;

    public void ColorTo(string propertyName, Color targetColor, float time, MyMath.EaseType easeType, Tweening.TweenBeginFunction beginFunction, Tweening.TweenEndFunction endFunction)
    {
        _runningRoutine = ColorToRoutine(propertyName, targetColor, time, easeType, beginFunction, endFunction);
        StartCoroutine(_runningRoutine);
    }

    IEnumerator ColorToRoutine(string propertyName, Color targetColor, float time, MyMath.EaseType easeType, Tweening.TweenBeginFunction beginFunction, Tweening.TweenEndFunction endFunction)
    {
        if (beginFunction != null)
        {
            beginFunction.Invoke();
        }

        MyMath.EasingFunction function = MyMath.GetEasingFunction(easeType);
        Timer timer = new Timer(time);

        Color start = _material.GetColor(propertyName);
        Color tmpColor = start;

        // Each frame advances the timer by the frame delta; the four channels are eased separately
        // from the captured start color using timer.Percent.
        while (!timer.Tick(Time.deltaTime))
        {
            tmpColor.r = function(start.r, targetColor.r, timer.Percent);
            tmpColor.g = function(start.g, targetColor.g, timer.Percent);
            tmpColor.b = function(start.b, targetColor.b, timer.Percent);
            tmpColor.a = function(start.a, targetColor.a, timer.Percent);

            _material.SetColor(propertyName, tmpColor);

            yield return null;
        }

        // Snaps to the exact target, since the last eased frame may fall short of it.
        _material.SetColor(propertyName, targetColor);

        if (endFunction != null)
        {
            endFunction.Invoke();
        }

        _runningRoutine = null;
    }
}
