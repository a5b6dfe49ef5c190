/*
 * Plays staged appear and disappear sequences over every CurtainCall found in the scene. Start
 * builds two sorted sequences from the same array, grouped by order number and then by position
 * according to _orderType. Appear or Disappear then starts a coroutine that walks one sequence and
 * triggers each Animator. The coroutine plays optional one-shot audio and pauses between order
 * groups, using the CurtainCallData entry indexed by that order number. Each routine ends by
 * raising its completion events.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Timing and audio settings for one order group; its index in the data array is the order number
/// that a CurtainCall's AppearOrder or DisappearOrder refers to.
/// </summary>
[System.Serializable]
public struct CurtainCallData
{
    public bool IsSequencial;
    public float SequencialWaitTime;
    /// <summary>
    /// When above zero and ShouldPlayOnce is false, sound plays on the first of every SkipCount
    /// triggers; for 3 it plays on the 1st, 4th and 7th.
    /// </summary>
    public int SkipCount;
    public float WaitTimeBetweenOrder;
    public bool ShouldPlayOnce;

    public AudioVariable[] AudioVariables;

    public AudioVariable RandomAudioVariable
    {
        get
        {
            // Random.Range with int arguments excludes the maximum, so any index from 0 to
            // Length-1 can be picked; the routines check Length before using this, since an empty
            // array would fail.
            return AudioVariables[Random.Range(0, AudioVariables.Length)];
        }
    }
}

public class CurtainCallSystem : MonoBehaviour
{
    AudioManager _audioManager;

    [Space]
    public CurtainCallData[] _appearData;
    public CurtainCallData[] _disappearData;
    public CurtainOrderType _orderType;

    [Space]
    [Header("Event Reference")]
    public AppearDoneEvent _appearDoneEvent;
    public DisappearBeginEvent _disappearBeginEvent;
    public DisappearDoneEvent _disappearDoneEvent;
    public ScrapValuesEvent _scrapValuesEvent;

    /// <summary>
    /// OrderBy queries are deferred and re-sort on every enumeration, so transform positions are
    /// read when a routine starts, not in Start.
    /// </summary>
    IEnumerable<CurtainCall> _appearCurtainCalls;
    IEnumerable<CurtainCall> _disappearCurtainCalls;

    void Start()
    {
        // Appear or Disappear must not be called before Start has run, or the routines would
        // enumerate a null sequence.
        var calls = FindObjectsOfType<CurtainCall>();
        _appearCurtainCalls = AppearOrderByType(_orderType, calls);
        _disappearCurtainCalls = DisappearOrderByType(_orderType, calls);
        _audioManager = FindObjectOfType<AudioManager>();
    }

    public void Appear()
    {
        StartCoroutine(AppearRoutine(_appearCurtainCalls));
    }

    IEnumerator AppearRoutine(IEnumerable<CurtainCall> calls)
    {
        // prevOrder starts at 0, so if the first call's order is not 0 the routine first waits
        // _appearData[0].WaitTimeBetweenOrder.
        int prevOrder = 0;
        // currentSkip carries across order groups; it is reset only when it reaches SkipCount.
        int currentSkip = 0;
        bool prevPlayed = false;

        foreach (var c in calls)
        {
            // AppearOrder must be a valid index into _appearData; with the Reset defaults that
            // means 0 to 3.
            var current = _appearData[c.AppearOrder];

            // Entering a new order group waits for the previous group's gap and lets a
            // ShouldPlayOnce sound play again.
            if (prevOrder != c.AppearOrder)
            {
                yield return new WaitForSeconds(_appearData[prevOrder].WaitTimeBetweenOrder);
                prevPlayed = false;
            }

            c.Anim.SetTrigger("Appear");

            if (current.AudioVariables != null && current.AudioVariables.Length > 0)
            {
                // ShouldPlayOnce plays one random clip for the whole group, on its first member.
                if (_appearData[c.AppearOrder].ShouldPlayOnce)
                {
                    if (!prevPlayed)
                    {
                        _audioManager.Sfx.PlayOneShot(current.RandomAudioVariable.Clip);
                        prevPlayed = true;
                    }
                }
                else if (current.SkipCount > 0)
                {
                    if (currentSkip == 0)
                    {
                        _audioManager.Sfx.PlayOneShot(current.RandomAudioVariable.Clip);
                    }

                    currentSkip++;

                    if (currentSkip == current.SkipCount)
                    {
                        currentSkip = 0;
                    }
                }
                else
                {
                    _audioManager.Sfx.PlayOneShot(current.RandomAudioVariable.Clip);
                    prevPlayed = true;
                }
            }

            // Sequential groups stagger their members; with the defaults, group 2 triggers one
            // call every 0.08 s.
            if (_appearData[c.AppearOrder].IsSequencial)
            {
                yield return new WaitForSeconds(_appearData[c.AppearOrder].SequencialWaitTime);
            }

            prevOrder = c.AppearOrder;
        }

        // The last group's gap is waited once more before the events fire, and the scrap values
        // event is raised before the appear done event.
        yield return new WaitForSeconds(_appearData[prevOrder].WaitTimeBetweenOrder);

        _scrapValuesEvent.Invoke();
        _appearDoneEvent.Invoke();
    }

    public void Disappear()
    {
        StartCoroutine(DisappearRoutine(_disappearCurtainCalls));
    }

    /// <summary>
    /// Mirrors AppearRoutine with disappear data, but wraps the loop in a begin event, a fixed 0.7
    /// s lead-in and a fixed 0.39 s tail instead of a final group gap.
    /// </summary>
    IEnumerator DisappearRoutine(IEnumerable<CurtainCall> calls)
    {
        int prevOrder = 0;
        int currentSkip = 0;
        bool prevPlayed = false;

        _disappearBeginEvent.Invoke();    
        yield return new WaitForSeconds(0.7f);

        foreach (var c in calls)
        {
            var current = _disappearData[c.DisappearOrder];

            if (prevOrder != c.DisappearOrder)
            {
                yield return new WaitForSeconds(_disappearData[prevOrder].WaitTimeBetweenOrder);
                prevPlayed = false;
            }

            c.Anim.SetTrigger("Disappear");

            if (current.AudioVariables != null && current.AudioVariables.Length > 0)
            {
                if (_disappearData[c.DisappearOrder].ShouldPlayOnce)
                {
                    if (!prevPlayed)
                    {
                        _audioManager.Sfx.PlayOneShot(current.RandomAudioVariable.Clip);
                        prevPlayed = true;
                    }
                }
                else if (current.SkipCount > 0)
                {
                    if (currentSkip == 0)
                    {
                        _audioManager.Sfx.PlayOneShot(current.RandomAudioVariable.Clip);
                    }

                    currentSkip++;

                    if (currentSkip == current.SkipCount)
                    {
                        currentSkip = 0;
                    }
                }
                else
                {
                    _audioManager.Sfx.PlayOneShot(current.RandomAudioVariable.Clip);
                    prevPlayed = true;
                }
            }

            if (_disappearData[c.DisappearOrder].IsSequencial)
            {
                yield return new WaitForSeconds(_disappearData[c.DisappearOrder].SequencialWaitTime);
            }

            prevOrder = c.DisappearOrder;
        }

        yield return new WaitForSeconds(0.39f);

        _disappearDoneEvent.Invoke();
    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the inspector; it seeds four
    /// appear groups and two disappear groups and loads the event assets from Resources.
    /// </summary>
    void Reset()
    {
        _appearData = new CurtainCallData[4];
        _appearData[0].WaitTimeBetweenOrder = 0.7f;
        _appearData[1].WaitTimeBetweenOrder = 0.5f;
        // Group 2 is the only sequential default: its members start 0.08 s apart and the next
        // group follows 0.6 s later.
        _appearData[2].IsSequencial = true;
        _appearData[2].SequencialWaitTime = 0.08f;
        _appearData[2].WaitTimeBetweenOrder = 0.6f;
        _appearData[3].WaitTimeBetweenOrder = 0.7f;

        _disappearData = new CurtainCallData[2];
        _disappearData[0].WaitTimeBetweenOrder = 1.0f;
        _disappearData[1].WaitTimeBetweenOrder = 1.0f;

        _scrapValuesEvent = (ScrapValuesEvent)Resources.Load("Events/ScrapValuesEvent", typeof(ScrapValuesEvent));
        _appearDoneEvent = (AppearDoneEvent)Resources.Load("Events/AppearDoneEvent", typeof(AppearDoneEvent));
        _disappearBeginEvent = (DisappearBeginEvent)Resources.Load("Events/DisappearBeginEvent", typeof(DisappearBeginEvent));
        _disappearDoneEvent = (DisappearDoneEvent)Resources.Load("Events/DisappearDoneEvent", typeof(DisappearDoneEvent));
    }

    /// <summary>
    /// OrderBy is stable, so calls tied on every key keep their FindObjectsOfType order; the order
    /// number is always the primary key.
    /// </summary>
    IEnumerable<CurtainCall> AppearOrderByType(CurtainOrderType type, CurtainCall[] calls)
    {
        switch (type)
        {
            case CurtainOrderType.BottomLeftToTopRight:
                return calls.OrderBy(c => c.AppearOrder)
                    .ThenBy(c => c.transform.position.x)
                    .ThenBy(c => c.transform.position.z);

            case CurtainOrderType.TopLeftToBottomRight:
                return calls.OrderBy(c => c.AppearOrder)
                    .ThenBy(c => c.transform.position.x)
                    .ThenBy(c => 10f - c.transform.position.z);

            case CurtainOrderType.Spiral:
                // Spiral sorts by order number alone.
                return calls.OrderBy(c => c.AppearOrder);
        }

        // Any other order type returns the array unsorted, so equal order numbers may not be
        // adjacent; orders 1, 0, 1 would trigger a group wait at each change.
        return calls;
    }

    /// <summary>
    /// Uses the same keys as AppearOrderByType, but groups by DisappearOrder.
    /// </summary>
    IEnumerable<CurtainCall> DisappearOrderByType(CurtainOrderType type, CurtainCall[] calls)
    {
        switch (type)
        {
            case CurtainOrderType.BottomLeftToTopRight:
                return calls.OrderBy(c => c.DisappearOrder)
                    .ThenBy(c => c.transform.position.x)
                    .ThenBy(c => c.transform.position.z);

            case CurtainOrderType.TopLeftToBottomRight:
                return calls.OrderBy(c => c.DisappearOrder)
                    .ThenBy(c => c.transform.position.x)
                    .ThenBy(c => 10f - c.transform.position.z);

            case CurtainOrderType.Spiral:
                return calls.OrderBy(c => c.DisappearOrder);
        }

        return calls;
    }
}
