using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using QUAVIRA;

[RequireComponent(typeof(Animator))]
public class TutorialController : MonoBehaviour
{
    [SerializeField] TutorialType _type;
    int _currentPhase;
    bool _canMoveToNextPhase;

    Animator _animator;
    ExplanationScene _explanationScene;
    InputManager _inputManager;
    AudioManager _audioManager;

    [SerializeField] float _minimumSecondsBetweenTutorial = 3.5f;

    [Space]
    [Header("Click to continue related")]
    [SerializeField] TextMeshProUGUI _clickToContinue;
    [SerializeField] float _textAppearTime = 1.0f;
    [SerializeField] float _textDisappearTime = 1.0f;

    [Header("ActionEvent")]
    public UnityEvent _actionEvents;

    [Header("PhaseEvent")]
    public UnityEvent[] _phaseEvents;

    [Header("TickedEvent")]
    public UnityEvent _tickedEvent;
    
    [Space]
    public Mesh _threeMesh;
    

    void Awake()
    {
        _animator = GetComponent<Animator>();
        _inputManager = FindObjectOfType<InputManager>();
        _audioManager = FindObjectOfType<AudioManager>();
        _explanationScene = FindObjectOfType<ExplanationScene>();
    }

    void Start()
    {
        if (_clickToContinue != null)
        {
            _clickToContinue.color = new Color(0.44f, 0.44f, 0.44f, 0f);
        }

        switch (_type)
        {
            case TutorialType.ClickToMove:
                StartCoroutine(TutorialRoutine());
                break;
            case TutorialType.ActionToMove:
                StartCoroutine(TutorialActionRoutine());
                break;
        }
    }

    System.Collections.IEnumerator TutorialActionRoutine()
    {
        while (true)
        {
            _actionEvents.Invoke();
            yield return null;
        }
    }

    System.Collections.IEnumerator TutorialRoutine()
    {
        Timer timer = new Timer(_minimumSecondsBetweenTutorial);

        while (true)
        {
            if (!_canMoveToNextPhase && timer.Tick(Time.deltaTime))
            {
                _canMoveToNextPhase = true;
                _tickedEvent.Invoke();
            }

            if (_canMoveToNextPhase)
            {
                bool input = false;

#if UNITY_STANDALONE || UNITY_IOS || UNITY_ANDROID
                input = Input.touchCount > 0 || Input.GetMouseButtonDown(0);
#endif

                if (input)
                {
                    _animator.SetTrigger("Next");
                    _canMoveToNextPhase = false;
                    _currentPhase++;

                    if (_phaseEvents.Length > 0 && _currentPhase <= _phaseEvents.Length - 1)
                    {
                        _phaseEvents[_currentPhase].Invoke();
                    }
                }
            }

            yield return null;
        }
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }

    public void ChangeMeshFilter()
    {
        if (gameObject.name.Contains("02"))
        {
            var meshFilter =
                transform.Find("Left")
                .Find("Answer")
                .Find("Value")
                .GetComponent<MeshFilter>();

            meshFilter.sharedMesh = _threeMesh;
        }
        else if (gameObject.name.Contains("03"))
        {
            var meshFilter =
                transform.Find("Left")
                .Find("Answer_03")
                .Find("Value")
                .GetComponent<MeshFilter>();

            meshFilter.sharedMesh = _threeMesh;
        }
    }

    public void PlayCorrectSound()
    {
        _audioManager.Sfx.PlayOneShot(Sfxs.ChangeShapeCorrect);
    }

    public void ToStageScene()
    {
        _explanationScene.ToStageScene();
    }

    public void AppearClickTo()
    {
        Color targetColor = new Color(0.44f, 0.44f, 0.44f, 1.0f);
        StartCoroutine(LerpClickToColor(targetColor, _textAppearTime));
    }

    public void DisappearClickTo()
    {
        Color targetColor = new Color(0.44f, 0.44f, 0.44f, 0.0f);
        StartCoroutine(LerpClickToColor(targetColor, _textDisappearTime));
    }

    System.Collections.IEnumerator LerpClickToColor(Color targetColor, float duration)
    {
        Color startColor = _clickToContinue.color;
        Timer timer = new Timer(duration);

        while (!timer.Tick(Time.deltaTime))
        {
            _clickToContinue.color = Color.Lerp(startColor, targetColor, timer.Percent);
            yield return null;
        }

        _clickToContinue.color = targetColor;
    }

    public void SetCanMoveToNextPhaseFalse()
    {
        _canMoveToNextPhase = false;
    }

    public void ViewedFirst()
    {
        _explanationScene._progress.ExplanationsViewed[0] = true;
        _explanationScene._progress.Save();
    }

    public void ViewedSecond()
    {
        _explanationScene._progress.ExplanationsViewed[1] = true;
        _explanationScene._progress.Save();
    }

    public void ViewedThird()
    {
        _explanationScene._progress.ExplanationsViewed[2] = true;
        _explanationScene._progress.Save();
    }

    public void ViewedFourth()
    {
        _explanationScene._progress.ExplanationsViewed[3] = true;
        _explanationScene._progress.Save();
    }

    public void ViewedWarning()
    {
        _explanationScene._progress.ExplanationsViewed[4] = true;
        _explanationScene._progress.Save();
    }
}
