/*
 * Swaps and animates the value mesh under a ValuesParent child. ChangeShape shrinks it with
 * iTween; for a nonzero value it then picks a mesh from a shared MeshSet, offsets and scales it by
 * whether it matches the AnswerBehaviour's answer, and plays a sound on a match. Once the mesh has
 * grown back, it raises a check event. The mesh set, audio manager and check event are static and
 * are loaded by the first instance to wake.
 */
using UnityEngine;

[RequireComponent(typeof(AnswerBehaviour))]
public class ShapeVisualizer : MonoBehaviour
{
    public static MeshSet _meshSet;
    static AudioManager _audioManager;
    static InvokeCheckEvent _invokeCheckEvent;
    
    Transform _valuesParent;
    MeshFilter _valueMeshFilter;
    AnswerBehaviour _answerBehaviour;
    Animator _animator;

    [SerializeField] FloatReference _shrinkTime;
    [SerializeField] FloatReference _growTime;

    [SerializeField] iTween.EaseType _shrinkEaseType = iTween.EaseType.easeInOutExpo;
    [SerializeField] iTween.EaseType _growEaseType = iTween.EaseType.easeInOutExpo;

    void Awake()
    {
        if (_meshSet == null)
        {
            _meshSet = Resources.Load<MeshSet>("Sets/ValueMeshSet");
        }

        if (_audioManager == null)
        {
            _audioManager = FindObjectOfType<AudioManager>();
        }

        if (_invokeCheckEvent == null)
        {
            _invokeCheckEvent = Resources.Load<InvokeCheckEvent>("Events/InvokeCheckEvent");
        }

        _answerBehaviour = GetComponent<AnswerBehaviour>();
        _animator = GetComponent<Animator>();
        _valuesParent = transform.Find("ValuesParent");
        // Needs a child named ValuesParent with a MeshFilter below it; otherwise Find returns null
        // and this line throws.
        _valueMeshFilter = _valuesParent.GetComponentInChildren<MeshFilter>();
    }

    public void ChangeShape(int value)
    {
        StartCoroutine(ChangeShapeRoutine(value));
    }

    public void ToPositionZero()
    {
        StartCoroutine(ToPositionZeroRoutine());
    }

    System.Collections.IEnumerator ToPositionZeroRoutine()
    {
        float time = 0f;
        Vector3 start = _valuesParent.localPosition;

        // The loop can end before t reaches 1, so the final assignment snaps to zero; the move
        // takes about 0.1 s.
        while (time < 0.1f)
        {
            _valuesParent.localPosition = Vector3.Lerp(start, Vector3.zero, time / 0.1f);
            time += Time.deltaTime;
            yield return null;
        }

        _valuesParent.localPosition = Vector3.zero;
    }

    System.Collections.IEnumerator ChangeShapeRoutine(int value)
    {
        iTween.ScaleTo(_valuesParent.gameObject, iTween.Hash(
            "scale", Vector3.zero, "time", _shrinkTime.Value, "easetype", _shrinkEaseType));

        // A value of zero only shrinks, leaving the value hidden and raising no check event.
        if (value != 0)
        {
            yield return new WaitForSeconds(_shrinkTime.Value);

            bool correct = _answerBehaviour.Answer == value;
            _valueMeshFilter.mesh =
                _meshSet.Meshes[Mathf.Clamp(value - 1, 0, 6)];
            _valuesParent.localPosition = PositionAccordingToAnswerAndValue(_answerBehaviour.Answer, value);
            // Scale is zeroed after the shrink so that the grow tween starts from nothing.
            _valuesParent.localScale = Vector3.zero;

            if (correct)
            {
                // The correct sound is skipped while it is still playing, so rapid matches do not
                // stack it.
                if (!_audioManager.Sfx.IsPlaying(Sfxs.ChangeShapeCorrect))
                {
                    _audioManager.Sfx.Play(Sfxs.ChangeShapeCorrect);
                }
            }

            iTween.ScaleTo(_valuesParent.gameObject, iTween.Hash(
                "scale", ScaleAccordingToAnswerAndValue(_answerBehaviour.Answer, value), "time", _growTime.Value, "easetype", _growEaseType));

            yield return new WaitForSeconds(_growTime.Value);

            // Raised only after the grow time has elapsed.
            _invokeCheckEvent.Invoke();
        }
    }

    /// <summary>
    /// Only an answer or value of 3 shifts z: a match on 3 gives -0.02, answer 3 with another value
    /// gives -0.10, and value 3 against another answer gives 0.05; for example, answer 2 and value
    /// 3 give (0, 0, 0.05).
    /// </summary>
    public static Vector3 PositionAccordingToAnswerAndValue(int answer, int value)
    {
        if (answer == value)
        {
            if (value == 3)
            {
                return new Vector3(0f, 0f, -0.02f);
            }

            return Vector3.zero;
        }

        if (answer == 3)
        {
            return new Vector3(0f, 0f, -0.10f);
        }

        if (value == 3)
        {
            return new Vector3(0f, 0f, 0.05f);
        }

        return Vector3.zero;
    }

    /// <summary>
    /// A matching value is shown at 0.8 scale and any other value at 0.5.
    /// </summary>
    public static Vector3 ScaleAccordingToAnswerAndValue(int answer, int value)
    {
        if (answer == value)
        {
            return Vector3.one * 0.8f;
        }

        return Vector3.one * 0.5f;
    }
    

    public void PlayCorrectAudio()
    {
        if (!_audioManager.Sfx.IsPlaying(Sfxs.ChangeShapeCorrect))
        {
            _audioManager.Sfx.Play(Sfxs.ChangeShapeCorrect);
        }
    }
    
}
