/*
 * Drives the stage select screen, where stage boards sit in a row along the z axis and the main
 * camera slides over them. Start gathers each board's renderers, shows as many boards as progress
 * allows, and places the camera on the last played stage. Each frame the touch handler turns taps,
 * flicks and drags into camera moves or a stage load. LerpColorAccordingToMovedPercent then scales
 * and fades the two boards nearest the camera by its fractional position. _seeingIndex is the
 * focused board: each finished snap commits it, and a tap loads a stage only when it lands on that
 * board.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectStage : MonoBehaviour
{
    /// <summary>
    /// Spacing between boards along z. Board i sits at i * Offset, so camera z / Offset gives a
    /// fractional board position; for example, z = -9.5 gives 1.25.
    /// </summary>
    public const float Offset = -7.6f;
    /// <summary>
    /// Scale of the focused board, while SmallScale is used for all others; boards in between are
    /// lerped between the two.
    /// </summary>
    public static Vector3 LargeScale = new Vector3(0.5f, 0.5f, 0.5f);
    public static Vector3 SmallScale = new Vector3(0.4f, 0.4f, 0.4f);

    private SceneLoader _sceneLoader;
    private InputManager _inputManager;
    private AudioManager _audioManager;

    /// <summary>
    /// Saved progress: cleared flags, last and furthest stage, and explanation flags. The length of
    /// its Cleared array sets the number of boards.
    /// </summary>
    public Progress _progress;

    /// <summary>
    /// Number of boards shown, counted from board 0. Boards at or past this index are inactive, and
    /// the lock panel sits at this index's slot.
    /// </summary>
    private int _showingCount;
    /// <summary>
    /// Nearest board from the last frame, which LateUpdate compares against to play the scroll
    /// sound once per crossing.
    /// </summary>
    private int _prevCurrentSeeingIndex;
    /// <summary>
    /// Nearest board to the camera this frame, rounded from camera z.
    /// </summary>
    private int _currentSeeingIndex;
    /// <summary>
    /// Committed focused board. It is set in Start, when a snap finishes, and when a wheel or flick
    /// interrupts a tween; taps load only this board.
    /// </summary>
    private int _seeingIndex;

    private Transform _mainCamera;

    private Tweening _cameraTweening;
    /// <summary>
    /// Drag target and velocity for SmoothDamp. Both are reset when a snap finishes, so the next
    /// drag starts from rest.
    /// </summary>
    private Vector3 _camTargetPos;

    /// <summary>
    /// Converts drag distance, measured as a fraction of screen height, into camera z units.
    /// </summary>
    [SerializeField]
    private float _cameraSpeedMult;

    private Vector3 _currentVelocity = Vector3.zero;

    /// <summary>
    /// Snap speeds in z units per second. One-step moves divide the distance by the first speed and
    /// multi-step moves by the second.
    /// </summary>
    public float _cameraSingleSnapSpeed = 3.8f;
    public float _cameraMultipleSnapSpeed = 10f;

    /// <summary>
    /// Boards shown beyond the cleared count once the furthest stage reaches the tutorial stages;
    /// before that, only one extra board shows.
    /// </summary>
    [SerializeField]
    private int _minShowCount = 3;
    [SerializeField]
    private int _tutorialStageCount = 9;

    private bool _snapping;

    private List<Transform> _stageTransforms;
    private List<TextMeshProUGUI> _stageTexts;
    private List<MeshRenderer> _boardRenderers, _outboardRenderers, _answerRenderers, _valueRenderers;
    private List<SelectStageAnswer> _answers;
    private Transform _lockPanelTransform;

    [Space]
    [SerializeField]
    private Color _textColor;
    /// <summary>
    /// Copies of the serialized colors with lowered alpha, built by SetTransparentColors and
    /// applied to boards away from focus.
    /// </summary>
    private Color _textTransparentColor;
    [SerializeField]
    private Color _boardColor;
    private Color _boardTransparentColor;
    [SerializeField]
    private Color _outboardColor;
    private Color _outboardTransparentColor;
    [SerializeField]
    private Color _valueColor;
    private Color _valueTransparentColor;
    [SerializeField]
    private Color _answerColor;
    private Color _answerTransparentColor;

    /// <summary>
    /// Where and when the current press began, used to measure tap distance and the flick time
    /// window.
    /// </summary>
    private Vector2 _inputStartPos;
    private float _inputStartTime;

    [Space]
    public FloatReference _multipleSwipeMinDelta;
    /// <summary>
    /// Divides a large delta into a count of boards to move.
    /// </summary>
    public FloatReference _multipleDividor;
    /// <summary>
    /// Seconds after a press during which movement counts as a flick; movement after that drags the
    /// camera directly.
    /// </summary>
    public float _maximumSwipableTime;

    /// <summary>
    /// Input handlers built in AssignInputActions; Update only feeds _touchUpdater.
    /// </summary>
    private Action<InputData> _mouseUpdater, _touchUpdater;

    private void Awake()
    {
        _sceneLoader = FindObjectOfType<SceneLoader>();
        _inputManager = FindObjectOfType<InputManager>();
        _audioManager = FindObjectOfType<AudioManager>();

        // The camera starts at height 10, and Start then sets its z to the saved stage.
        _mainCamera = Camera.main.transform;
        _cameraTweening = _mainCamera.GetComponent<Tweening>();
        _mainCamera.position = new Vector3(0f, 10f, 0f);
    }

    private void Start()
    {
        // When returning from a stage while an in-game track plays, the music volume is set to -22
        // and the title track replaces both in-game tracks.
        if (_audioManager.MusicOn)
        {
            if (_audioManager.Music.IsPlaying(Bgms.InGame01) || _audioManager.Music.IsPlaying(Bgms.InGame02))
            {
                _audioManager.SetMusicVolume(-22, 0.5f, null);

                _audioManager.Music.Stop(Bgms.InGame01);
                _audioManager.Music.Stop(Bgms.InGame02);
                _audioManager.Music.Play(Bgms.Title);
            }
        }

        // The order matters. Transparent colors must exist before
        // CollectReferencesAndSetInitialValues applies them, and the board lists must exist before
        // LimitShowingBoardsAccordingToProgress counts them.
        AssignInputActions();
        SetTransparentColors();

        CollectReferencesAndSetInitialValues();
        LimitShowingBoardsAccordingToProgress();

        // The camera opens on the last stage recorded in progress, which must be a valid board
        // index. StageScene.ToSelectStage sets this value before returning here.
        _seeingIndex = _progress.LastStage;

        var vec = _mainCamera.position;
        vec.z = _seeingIndex * Offset;
        _mainCamera.position = vec;

        // Only the opening board is enlarged and made opaque here; the per-frame lerp in Update
        // then blends all of its parts.
        _stageTransforms[_seeingIndex].localScale = LargeScale;
        _stageTexts[_seeingIndex].color = _textColor;
        _outboardRenderers[_seeingIndex].material.SetColor("_MainColor", _outboardColor);
        _boardRenderers[_seeingIndex].material.SetColor("_MainColor", _boardColor);
    }

    private void Update()
    {
        // Only the touch handler runs here, reading the primary input each frame.
        var input = _inputManager.PrimaryInputData;
        _touchUpdater(input);

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ToMainScene();
        }

        // Recomputed after input handling, so that LateUpdate sees this frame's camera position.
        _currentSeeingIndex = CalculateSeeingIndex();
        LerpColorAccordingToMovedPercent();
    }

    private void LateUpdate()
    {
        // Plays the scroll sound once each time the nearest board changes.
        if (_prevCurrentSeeingIndex != _currentSeeingIndex)
        {
            _audioManager.Sfx.PlayOneShot(Sfxs.SelectScroll);
            _prevCurrentSeeingIndex = _currentSeeingIndex;
        }
    }

    /// <summary>
    /// Decides how many boards, counted from board 0, are visible. For example, with 20 stages and
    /// a tutorial count of 9: 4 cleared with furthest 3 gives 4 + 1 = 5 boards, and 10 cleared with
    /// furthest 9 gives 10 + 3 = 13.
    /// </summary>
    private void LimitShowingBoardsAccordingToProgress()
    {
        var cleared = _progress.ClearedCount;
        var furthest = _progress.FurthestStage;

        // The last board stays hidden unless the furthest stage is one of the final two indices.
        var limit = (furthest > _progress.Cleared.Length - 3)
            ? _stageTransforms.Count
            : _stageTransforms.Count - 1;
        _showingCount = cleared + ((furthest >= _tutorialStageCount - 1)
            ? _minShowCount
            : 1);
        // Keeps the count within the board list when the cleared count plus the bonus overshoots
        // it.
        _showingCount = Mathf.Clamp(_showingCount, 0, limit);

        for (int i = 0; i < _stageTransforms.Count; i++)
        {
            if (i < _showingCount)
            {
                _stageTransforms[i].gameObject.SetActive(true);
            }
            else
            {
                _stageTransforms[i].gameObject.SetActive(false);
            }
        }

        // When every board is shown nothing is locked, so the panel is hidden; otherwise the panel
        // takes the slot of the first hidden board.
        if (_showingCount == _progress.Cleared.Length)
        {
            _lockPanelTransform.gameObject.SetActive(false);
        }
        else
        {
            _lockPanelTransform.transform.position = new Vector3(0f, 0f, Offset * _showingCount);
        }
    }

    /// <summary>
    /// Blends the two boards around the camera by its fractional position. For example, z / Offset
    /// = 1.25 rounds to index 1 with percent 0.25. Board 1 then scales to Lerp(0.4, 0.5, 0.75) =
    /// 0.475 and board 2 to Lerp(0.5, 0.4, 0.75) = 0.425. At 1.75 the index rounds to 2, and the
    /// same values land on boards 2 and 1.
    /// </summary>
    private void LerpColorAccordingToMovedPercent()
    {
        var index = Mathf.Abs((int)(Mathf.Round(_mainCamera.position.z / Offset)));
        var percent = _mainCamera.position.z / Offset;
        // Keeps only the fractional part, since the int cast truncates toward zero.
        percent -= (int)percent;

        if (percent < 0.5f)
        {
            SetColorsOfBoardElements(index, 1f - percent, true);
            if (index + 1 < _stageTransforms.Count)
            {
                SetColorsOfBoardElements(index + 1, 1f - percent, false);
            }
        }
        else if (percent >= 0.5f)
        {
            // Past the halfway point the rounded index is the upper board, so the board below it
            // fades with the same weight.
            SetColorsOfBoardElements(index - 1, percent, false);
            if (index < _stageTransforms.Count)
            {
                SetColorsOfBoardElements(index, percent, true);
            }
        }
    }

    /// <summary>
    /// When smallFirst is true, the board moves from small and faded at percent 0 to large and
    /// opaque at 1; when false, it goes the other way. Out-of-range indexes are ignored, which lets
    /// callers pass index - 1 or index + 1 at the ends of the row.
    /// </summary>
    private void SetColorsOfBoardElements(int index, float percent, bool smallFirst)
    {
        if (index >= 0 && index < _stageTransforms.Count)
        {
            _stageTransforms[index].localScale = Vector3.Lerp(smallFirst ? SmallScale : LargeScale, smallFirst ? LargeScale : SmallScale, percent);
            _stageTexts[index].color = Color.Lerp(smallFirst ? _textTransparentColor : _textColor, smallFirst ? _textColor : _textTransparentColor, percent);
            // Renderer.material gives each renderer its own material instance, so tinting one
            // board does not change the others.
            _boardRenderers[index].material.SetColor("_MainColor", Color.Lerp(smallFirst ? _boardTransparentColor : _boardColor, smallFirst ? _boardColor : _boardTransparentColor, percent));
            _outboardRenderers[index].material.SetColor("_MainColor", Color.Lerp(smallFirst ? _outboardTransparentColor: _outboardColor, smallFirst ? _outboardColor : _outboardTransparentColor, percent));

            _valueRenderers[index].material.SetColor("_MainColor", Color.Lerp(smallFirst ? _valueTransparentColor : _valueColor, smallFirst ? _valueColor : _valueTransparentColor, percent));
            _answerRenderers[index].material.SetColor("_MainColor", Color.Lerp(smallFirst ? _answerTransparentColor : _answerColor, smallFirst ? _answerColor : _answerTransparentColor, percent));
        }
    }

    private int CalculateSeeingIndex()
    {
        // Nearest board to the camera; Mathf.Round sends an exact .5 to the even neighbour.
        return (int)Mathf.Round(_mainCamera.position.z / Offset);
    }

    private void SnapToClosest()
    {
        SnapToIndex(_seeingIndex, GetTimeToSnap());
    }

    /// <summary>
    /// Time for a snap to _seeingIndex at the single-step speed, clamped to between 0.1 and 0.5
    /// seconds. For example, a full 7.6 gap at 3.8 per second gives 2 seconds, which is clamped to
    /// 0.5.
    /// </summary>
    private float GetTimeToSnap()
    {
        var targetOffset = GetTargetOffset(_seeingIndex);

        var duration = Mathf.Abs(targetOffset - _mainCamera.position.z) / _cameraSingleSnapSpeed;
            duration = Mathf.Clamp(duration, 0.1f, 0.5f);
        return duration;
    }

    /// <summary>
    /// Tweens the camera to a board's slot, with the index clamped to between 0 and _showingCount.
    /// Requests made while a tween runs are dropped, so callers stop the tween first when they need
    /// to redirect it.
    /// </summary>
    public void SnapToIndex(int targetIndex, float duration)
    {
        if (!_cameraTweening.Moving)
        {
            targetIndex = Mathf.Clamp(targetIndex, 0, _showingCount);
            var targetPos = new Vector3(0f, _mainCamera.position.y, GetTargetOffset(targetIndex));
            _cameraTweening.MoveTo(targetPos, duration, Space.World, MyMath.EaseType.EaseOutCubic
                , () =>
                {
                }
                
                , () =>
                {
                    // Pins the camera exactly on the slot, clears the drag state and commits the
                    // new focused board.
                    _mainCamera.position = targetPos;
                    _camTargetPos = _mainCamera.position;
                    _currentVelocity = Vector3.zero;
                    _seeingIndex = targetIndex;
                }
            );
        }
    }

    /// <summary>
    /// Raycasts from the screen point against layer 10 only, up to 100 units. The board number is
    /// parsed from the hit collider's parent name after its first five characters; for example, a
    /// parent named Stage12 gives 12, and callers treat it as 1-based. Returns -1 when nothing is
    /// hit, and int.Parse throws when those characters are not a number.
    /// </summary>
    private int FindSelectedStage(Vector2 touchPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(touchPos.x, touchPos.y, 0f));
        RaycastHit hitInfo = new RaycastHit();
        if (Physics.Raycast(ray, out hitInfo, 100f, 1 << 10))
        {
            string stageName = hitInfo.collider.transform.parent.gameObject.name;
            return int.Parse(stageName.Substring(5));
        }
        return -1;
    }

    /// <summary>
    /// stageIndex is 1-based, and stage scenes start at build index 5, so stage 1 loads build index
    /// 5. Nothing happens while the loader is fading, which blocks double taps.
    /// </summary>
    private void LoadStage(int stageIndex)
    {
        if (!_sceneLoader.Fading)
        {
            if (!_audioManager.Sfx.IsPlaying(Sfxs.StageSelect))
            {
                _audioManager.Sfx.Play(Sfxs.StageSelect);
            }

            var willLoadExplanation = false;
            // An explanation is pending when an unviewed entry points at this stage's 0-based
            // index. The loop needs ExplanationsStagesIndex to have at least as many entries as
            // ExplanationsViewed.
            for (int i = 0; i < _progress.ExplanationsViewed.Length; i++)
            {
                if (SceneConstants.ExplanationsStagesIndex[i] == stageIndex - 1 && !_progress.ExplanationsViewed[i])
                {
                    willLoadExplanation = true;
                    break;
                }
            }

            if (willLoadExplanation)
            {
                // Scene 4 loads first, and the stage's build index is stored for afterwards. The
                // title track keeps playing and only its volume drops.
                _sceneLoader.SetNextStageIndexToLoad(5 + stageIndex - 1);
                _sceneLoader.FadeToSceneWait(4, 0.1f);

                _audioManager.SetMusicVolume(-80f, 0.8f);
            }
            else
            {
                _sceneLoader.FadeToSceneWait(5 + stageIndex - 1, 0.1f);
                // On the direct route to the stage, the fade callback stops the title track.
                _audioManager.SetMusicVolume(-80f, 0.8f, () =>
                {
                    _audioManager.Music.Stop(Bgms.Title);
                });
            }
        }
    }

    public float GetTargetOffset(int index)
    {
        return index * Offset;
    }

    /// <summary>
    /// Like GetTimeToSnap, but for any target and speed and without clamping. For example, a
    /// three-board jump of 22.8 units at speed 10 takes 2.28 seconds.
    /// </summary>
    private float CalculateTimeToSnap(int targetIndex, float speed)
    {
        return Mathf.Abs(targetIndex * Offset - _mainCamera.position.z) / speed;
    }

    /// <summary>
    /// Builds faded variants of the colors: text becomes fully transparent and the board parts get
    /// half alpha.
    /// </summary>
    public void SetTransparentColors()
    {
        _textTransparentColor = _textColor;
        _textTransparentColor.a = 0f;

        _boardTransparentColor = _boardColor;
        _boardTransparentColor.a = 0.5f;

        _outboardTransparentColor = _outboardColor;
        _outboardTransparentColor.a = 0.5f;

        _valueTransparentColor = _valueColor;
        _valueTransparentColor.a = 0.5f;

        _answerTransparentColor = _answerColor;
        _answerTransparentColor.a = 0.5f;
    }

    /// <summary>
    /// Builds the per-board lists with one entry per element of _progress.Cleared, so index i in
    /// every list is board i. The first Cleared.Length children of StagesParent must be the boards,
    /// in order. Each board needs OutBoard and Board children, plus a SelectStageAnswer whose
    /// children at the AnswerObjects positions carry MeshRenderers.
    /// </summary>
    private void CollectReferencesAndSetInitialValues()
    {
        var stagesParent = GameObject.Find("StagesParent");
        _lockPanelTransform = stagesParent.transform.Find("LockPanel");

        _stageTransforms = new List<Transform>();
        _stageTexts = new List<TextMeshProUGUI>();
        _boardRenderers = new List<MeshRenderer>();
        _outboardRenderers = new List<MeshRenderer>();
        _answerRenderers = new List<MeshRenderer>();
        _valueRenderers = new List<MeshRenderer>();
        _answers = new List<SelectStageAnswer>();

        for (int i = 0; i < _progress.Cleared.Length; i++)
        {
            var transform = stagesParent.transform.GetChild(i);
            var textMeshProUGUI = transform.gameObject.GetComponentInChildrenRecursive<TextMeshProUGUI>();
            var outBoardMeshRenderer = transform.Find("OutBoard").GetComponent<MeshRenderer>();
            var boardMeshRenderer = transform.Find("Board").GetComponent<MeshRenderer>();
            var answer = transform.GetComponentInChildren<SelectStageAnswer>();
            var valueMeshRenderer = answer.transform.GetChild((int)(StageConstants.AnswerObjects.Values)).GetComponent<MeshRenderer>();
            var answerMeshRenderer = answer.transform.GetChild((int)(StageConstants.AnswerObjects.Answers)).GetComponent<MeshRenderer>();
            _stageTransforms.Add(transform);
            _stageTexts.Add(textMeshProUGUI);
            _outboardRenderers.Add(outBoardMeshRenderer);
            _boardRenderers.Add(boardMeshRenderer);
            _answerRenderers.Add(answerMeshRenderer);
            _valueRenderers.Add(valueMeshRenderer);

            // Every board starts small and faded, and Start then enlarges the opening board.
            transform.localScale = SmallScale;
            textMeshProUGUI.color = _textTransparentColor;
            outBoardMeshRenderer.material.SetColor("_MainColor", _outboardTransparentColor);
            boardMeshRenderer.material.SetColor("_MainColor", _boardTransparentColor);
            _answers.Add(answer);

            // Values show only on cleared stages.
            answer.SetValueShow(_progress.Cleared[i]);
        }
    }

    /// <summary>
    /// Builds both handlers. A board number from FindSelectedStage minus 1 is its list index. A
    /// press on another board snaps to it in 0.23 seconds, and a release on the focused board loads
    /// it.
    /// </summary>
    private void AssignInputActions()
    {
        _mouseUpdater = (data) =>
        {
            if (data.Anything)
            {
                if (data.Phase == InputPhase.Ended)
                {
                    if (!_cameraTweening.Moving)
                    {
                        var index = FindSelectedStage(data.Position);
                        // Only a release on the focused board loads it; presses on other boards
                        // are handled on Began by snapping.
                        if (index >= 0 && index - 1 == _seeingIndex)
                        {
                            LoadStage(index);
                        }
                    }
                }
                else
                {
                    if (data.WheelDelta != Vector2.zero)
                    {
                        var delta = data.WheelDelta.y;
                        var deltaAbs = Mathf.Abs(delta);

                        // A wheel tick interrupts a running snap and recommits the nearest board,
                        // so the step counts from where the camera is.
                        if (_cameraTweening.Moving)
                        {
                            _cameraTweening.StopMove();
                            _seeingIndex = CalculateSeeingIndex();
                        }

                        if (deltaAbs < _multipleSwipeMinDelta.Value)
                        {
                            // Scrolling with a negative y delta moves to the next board.
                            var index = delta < 0f ? _seeingIndex + 1 : _seeingIndex - 1;
                            index = Mathf.Clamp(index, 0, _showingCount - 1);
                            SnapToIndex(index, CalculateTimeToSnap(index, _cameraSingleSnapSpeed));
                        }
                        else if (deltaAbs >= _multipleSwipeMinDelta.Value)
                        {
                            // Large deltas move several boards: with a divisor of 1.5, a delta of
                            // -4.5 moves three boards forward. A delta above the threshold but
                            // below the divisor gives 0 steps and snaps in place.
                            var count = (int)(deltaAbs / _multipleDividor.Value);
                            var index = Mathf.Clamp(delta < 0f ? _seeingIndex + count : _seeingIndex - count, 0, _showingCount - 1);
                            SnapToIndex(index, CalculateTimeToSnap(index, _cameraMultipleSnapSpeed));
                        }
                    }
                    else
                    {
                        if (data.Phase == InputPhase.Began)
                        {
                            _inputStartPos = data.Position;
                            _inputStartTime = Time.time;

                            var stageIndex = FindSelectedStage(data.Position) - 1;
                            if (stageIndex >= 0)
                            {
                                if (_cameraTweening.Moving)
                                {
                                    _cameraTweening.StopMove();
                                }

                                if (stageIndex != _seeingIndex)
                                {
                                    SnapToIndex(stageIndex, 0.23f);
                                }
                            }
                        }
                    }
                }
            }
        };

        _touchUpdater = data =>
        {
            if (data.Anything)
            {
                // Measures total vertical travel since the press and this frame's vertical delta,
                // both as fractions of screen height, so the thresholds do not depend on
                // resolution.
                var deltaPosAbs = Mathf.Abs(data.Position.y - _inputStartPos.y);
                var distancePercent = deltaPosAbs / Screen.height;

                var deltaPosPercent = Mathf.Abs(data.DeltaPosition.y / Screen.height);

                if (data.Phase == InputPhase.Ended)
                {
                    // Travel under 4% of screen height counts as a tap.
                    if (distancePercent < 0.04f)
                    {
                        if (!_cameraTweening.Moving)
                        {
                            var index = FindSelectedStage(data.Position);
                            if (index >= 0 && index - 1 == _seeingIndex)
                            {
                                LoadStage(index);
                            }
                        }
                    }
                    else
                    {
                        // After a drag, the camera snaps to whichever board is nearest.
                        var index = CalculateSeeingIndex();
                        index = Mathf.Clamp(index, 0, _stageTransforms.Count);
                        SnapToIndex(index, CalculateTimeToSnap(index, _cameraSingleSnapSpeed));
                    }
                }
                else if (data.Phase == InputPhase.Moved)
                {
                    var timeStarted = Time.time - _inputStartTime;
                    // Early movement is a flick that jumps by whole boards; after
                    // _maximumSwipableTime, the finger drags the camera instead.
                    if (timeStarted < _maximumSwipableTime)
                    {
                        if (_cameraTweening.Moving)
                        {
                            _cameraTweening.StopMove();
                            _seeingIndex = CalculateSeeingIndex();
                        }

                        // A per-frame move between 4% and the multi-step threshold steps one
                        // board, and moving up (positive y) goes to the next board.
                        if (deltaPosPercent > 0.04f && deltaPosPercent < _multipleSwipeMinDelta.Value)
                        {
                            var deltaPos = data.Position.y - _inputStartPos.y;
                            var index = deltaPos > 0f ? _seeingIndex + 1 : _seeingIndex - 1;
                            index = Mathf.Clamp(index, 0, _showingCount);
                            SnapToIndex(index, CalculateTimeToSnap(index, _cameraSingleSnapSpeed));
                        }
                        else if (deltaPosPercent >= _multipleSwipeMinDelta.Value)
                        {
                            var deltaPos = data.Position.y - _inputStartPos.y;
                            // For example, a frame delta of 0.3 with a divisor of 0.1 jumps three
                            // boards.
                            var howMuch = (int)(deltaPosPercent / _multipleDividor.Value);
                            var index = deltaPos > 0f ? _seeingIndex + howMuch : _seeingIndex - howMuch;

                            index = Mathf.Clamp(index, 0, _showingCount);
                            SnapToIndex(index, CalculateTimeToSnap(index, _cameraMultipleSnapSpeed));
                        }
                    }
                    else
                    {
                        _camTargetPos = _mainCamera.position;
                        // Dragging up lowers z, toward later boards, which matches the flick
                        // direction. A move of 0.1 of screen height with a multiplier of 20 shifts
                        // the target by 2 units, and SmoothDamp approaches it with a 0.2 smooth
                        // time and a maximum speed of 50.
                        _camTargetPos.z -= data.DeltaPosition.y / Screen.height * _cameraSpeedMult;
                        var vec = Vector3.SmoothDamp(_mainCamera.position, _camTargetPos, ref _currentVelocity, 0.2f, 50f);

                        _mainCamera.position = vec;
                    }
                }
                else if (data.Phase == InputPhase.Began)
                {
                    _inputStartPos = data.Position;
                    _inputStartTime = Time.time;

                    // Pressing a board other than the focused one stops any tween and snaps to
                    // that board.
                    var stageIndex = FindSelectedStage(data.Position) - 1;
                    if (stageIndex >= 0)
                    {
                        if (_cameraTweening.Moving)
                        {
                            _cameraTweening.StopMove();
                        }

                        if (stageIndex != _seeingIndex)
                        {
                            SnapToIndex(stageIndex, 0.23f);
                        }
                    }
                }
            }
        };
    }

    public void ToMainScene()
    {
        // Loads build index 1; the Escape key also leads here.
        _sceneLoader.FadeToScene(1);
    }
}
