/*
 * Lets the player drag a BoardGroup along one axis and snap it onto a tile. The expected sequence
 * is StartMove, then MoveTo on each pointer update, then SnapToCurrentPosition. StartMove clears
 * the group from the board and sets _moving. MoveTo eases the group's centre toward the pointer
 * and clamps it through CheckBlockedAndCalculateTargetPosition. Multi-tile groups move only along
 * their long axis. Single-tile groups lock an axis once the pointer passes the minimum distance.
 * The snap coroutine writes the new footprint, tweens into place, resets the drag state, then
 * raises the scrap and check events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoardGroup))]
/// <summary>
/// ボード上に置くために移動するスクリプト。
/// </summary>
public partial class BoardMover : MonoBehaviour
{
    /// <summary>
    /// Static, so one AudioManager is found once and shared by all movers.
    /// </summary>
    private static AudioManager _audioManager;
    [Space]
    [Header("Events References")]
    public ScrapValuesEvent _scrapValuesEvent;
    public InvokeCheckEvent _invokeCheckEvent;
    private BoardGroup _boardGroup;
    
    //移動しているか
    private bool _moving;

    //方向
    private MoveDirection _moveDirection;
    private MoveDirection _prevMoveDirection;

    [Space]
    [SerializeField]
    private FloatReference _minimumMovableDistance;

    [Space]
    [SerializeField]
    private FloatReference _snapSpeed;

    [Space]
    //移動にかける時間
    [SerializeField]
    private FloatReference _moveTime;

    //最大速度設定
    [SerializeField]
    private FloatReference _maxSpeed;
    [SerializeField]
    private iTween.EaseType _easeType = iTween.EaseType.easeOutExpo;


    private ShapeVisualizer _visualizer;
    [SerializeField]
    private bool _canMove = true;
    /// <summary>
    /// CanMove gates only StartMove; a drag already in progress is not interrupted.
    /// </summary>
    public bool CanMove { get => _canMove; set => _canMove = value; }

    /// <summary>
    /// Centre of the group at the last update, and the start point for each SmoothDamp step.
    /// </summary>
    private Vector3 _startCenterPos;

    private void Awake()
    {
        if (_audioManager == null)
        {
            _audioManager = FindObjectOfType<AudioManager>();
        }
        _boardGroup = GetComponent<BoardGroup>();
        _visualizer = GetComponent<ShapeVisualizer>();
    }

    public void StartMove()
    {
        if (!_moving && _canMove)
        {
            // Clearing first means the group's own tiles are no longer blocked or valued while it
            // moves. They do not obstruct its own path, and answer scans stop seeing its values.
            _boardGroup.CleanValues();
            _moving = true;
            _startCenterPos = _boardGroup.CenterPosition;
            _audioManager.Sfx.PlayOneShot(Sfxs.GroupStartSlide);
        }
    }


    /// <summary>
    /// ターゲット位置に移動する
    /// </summary>
    /// <param name="mousePos"></param>
    public void MoveTo(Vector3 mousePos)
    {
        // Ignored until StartMove has set _moving.
        if (_moving == false)
        {
            return;
        }
        var fromTo = _boardGroup.GetCurrentFromToInfo();
        var board = StageScene.s_board;
        _startCenterPos = _boardGroup.CenterPosition;

        var targetPosition = mousePos;
        targetPosition.y = 0;



        // Multi-tile groups are locked to their long axis by copying the current off-axis
        // coordinate into the target.
        if (!fromTo.IsSame)
        {
            if (fromTo.IsHorizontal)
            {
                targetPosition.z = transform.position.z;
            }
            else if (fromTo.IsVertical)
            {
                targetPosition.x = transform.position.x;
            }
        }
        else
        {
            // A single-tile group is locked only after an axis has been chosen below. Until then
            // the target keeps both coordinates.
            if (fromTo.IsSame && _moveDirection != MoveDirection.None)
            {
                if (_moveDirection == MoveDirection.Horizontal)
                {
                    targetPosition.z = transform.position.z;
                }
                else if (_moveDirection == MoveDirection.Vertical)
                {
                    targetPosition.x = transform.position.x;
                }
            }
        }



        // Velocity starts at zero on every call, so each call moves one SmoothDamp step from the
        // current centre toward the pointer, limited by _maxSpeed.
        var velocity = Vector3.zero;

        var candidate = Vector3.SmoothDamp(_startCenterPos, targetPosition, ref velocity, _moveTime.Value, _maxSpeed.Value);
        var targetCenterPosition = candidate;

        if (fromTo.IsSame)
        {
            var diff = targetPosition - _startCenterPos;

            if (_moveDirection == MoveDirection.None)
            {
                // Example: diff (0.8, 0, 0.3) with a minimum of 0.5 has magnitude of about 0.85,
                // and |x| > |z|, so the axis becomes Horizontal. While no axis is chosen, neither
                // branch below runs and the group does not move.
                if (diff.magnitude > _minimumMovableDistance.Value)
                {
                    _moveDirection = Mathf.Abs(diff.x) > Mathf.Abs(diff.z) ? MoveDirection.Horizontal : MoveDirection.Vertical;
                }

            }

            if (_moveDirection == MoveDirection.Horizontal)
            {

                targetCenterPosition.z = transform.position.z;

                // The tile range swept this step. Moving right, it runs from the start centre to
                // the candidate's leading edge. Moving left, it runs from the candidate's trailing
                // edge back to the start.
                var lowX = _startCenterPos.x < candidate.x ? _startCenterPos.x.ToTileInt() : (candidate.x - _boardGroup.Extension.x * 0.5f).ToTileInt();
                var highX = _startCenterPos.x < candidate.x ? (candidate.x + _boardGroup.Extension.x * 0.5f).ToTileInt() : _startCenterPos.x.ToTileInt();
                CheckBlockedAndCalculateTargetPosition(board, lowX, highX, fromTo.From.y, fromTo.To.y, fromTo,ref targetCenterPosition);

                transform.position = targetCenterPosition;
            }
            else if (_moveDirection == MoveDirection.Vertical)
            {
                targetCenterPosition.x = transform.position.x;

                var lowZ = _startCenterPos.z < candidate.z ? _startCenterPos.z.ToTileInt() : (candidate.z - _boardGroup.Extension.y * 0.5f).ToTileInt();
                var highZ = _startCenterPos.z < candidate.z ? (candidate.z + _boardGroup.Extension.y * 0.5f).ToTileInt() : _startCenterPos.z.ToTileInt();
                CheckBlockedAndCalculateTargetPosition(board, fromTo.From.x, fromTo.To.x, lowZ, highZ, fromTo, ref targetCenterPosition);
                transform.position = targetCenterPosition;
            }

        }
        else if (fromTo.IsHorizontal)
        {
            // Converts the centre back to the first tile's position, the reverse of
            // BoardGroup.CenterPosition. For example, Extension.x = 3 subtracts 1.
            targetCenterPosition -= new Vector3(_boardGroup.Extension.x * 0.5f - 0.5f, 0, 0);

            var lowX = _startCenterPos.x < candidate.x ? _startCenterPos.x.ToTileInt() : (candidate.x - _boardGroup.Extension.x * 0.5f).ToTileInt();
            var highX = _startCenterPos.x < candidate.x ? (candidate.x + _boardGroup.Extension.x * 0.5f).ToTileInt() : _startCenterPos.x.ToTileInt();
            CheckBlockedAndCalculateTargetPosition(board, lowX, highX, fromTo.From.y, fromTo.To.y, fromTo, ref targetCenterPosition);
            transform.position = targetCenterPosition;
        }
        else if (fromTo.IsVertical)
        {
            // Same conversion in z for vertical groups.
            targetCenterPosition -= new Vector3(0, 0, _boardGroup.Extension.y * 0.5f - 0.5f);

            var lowZ = _startCenterPos.z < candidate.z ? _startCenterPos.z.ToTileInt() : (candidate.z - _boardGroup.Extension.y * 0.5f).ToTileInt();
            var highZ = _startCenterPos.z < candidate.z ? (candidate.z + _boardGroup.Extension.y * 0.5f).ToTileInt() : _startCenterPos.z.ToTileInt();
            CheckBlockedAndCalculateTargetPosition(board, fromTo.From.x, fromTo.To.x, lowZ, highZ, fromTo, ref targetCenterPosition);
            transform.position = targetCenterPosition;
        }
    }

    /// <summary>
    /// ブロックのスナップ処理
    /// </summary>
    public void SnapToCurrentPosition()
    {
        if (_moving == false)
        {
            return;
        }
        // The tile under the current transform position becomes the snap target.
        var pos = transform.position.ToBoardVector2();
        var fromTo = _boardGroup.GetCurrentFromToInfo();
        // Keeps the group's span at the new position, although only From is passed on.
        var boardTarget = new FromTo(pos,pos + (fromTo.To - fromTo.From));
        StartCoroutine(SnapToRoutine(boardTarget.From));
    }
    /// <summary>
    /// ブロック終了処理用ルーチン
    /// </summary>
    /// <param name="boardTarget"></param>
    private IEnumerator SnapToRoutine(Vector2Int boardTarget)
    {
        _audioManager.Sfx.PlayOneShot(Sfxs.GroupEndSlide);
        var diff = (new Vector3(boardTarget.x + 0.5f, 0, boardTarget.y + 0.5f) - transform.position);
        // Snap duration is the distance divided by snap speed, clamped to 0.2–1 seconds. For
        // example, 0.3 units at speed 3 gives 0.1, which becomes 0.2.
        float time = Mathf.Clamp(diff.magnitude / _snapSpeed.Value,0.2f,1f);


        int count = 0; 
        // Passing the tile centre (x + 0.5) makes the truncation in GetFromToInfo land on that
        // same tile.
        var targetFromTo = _boardGroup.GetFromToInfo(new Vector2(boardTarget.x+0.5f, boardTarget.y+0.5f));
        // Writes the footprint before the tween finishes, so the board already holds the final
        // state. It needs one ValueBehaviours entry per footprint tile, in z-then-x order.
        for (int z = targetFromTo.From.y; z <= targetFromTo.To.y; z++)
        {
            for (int x = targetFromTo.From.x; x <= targetFromTo.To.x; x++)
            {
                StageScene.s_board.SetBlocked(x, z, true);
                var v = _boardGroup.ValueBehaviours[count];
                if (v != null)
                {
                    v.SetToTileMap(x, z);
                }
                count++;
            }
        }
        iTween.MoveTo(gameObject, iTween.Hash("position",new Vector3(boardTarget.x+0.5f,0,boardTarget.y+0.5f),"time",time,"easetype",_easeType));
        // Waits as long as the tween lasts before releasing the drag state.
        yield return new WaitForSeconds(time);
        _startCenterPos = Vector3.zero;
        _moving = false;
        _moveDirection = MoveDirection.None;
        // Scrap runs before check, so answer totals are recomputed before they are checked.
        _scrapValuesEvent.Invoke();
        _invokeCheckEvent.Invoke();
    }

    public void Reset()
    {
        // Editor defaults: the events and tuning variables are loaded from Resources paths, so
        // those assets must exist there.
        _scrapValuesEvent = Resources.Load<ScrapValuesEvent>("Events/ScrapValuesEvent");
        _invokeCheckEvent = Resources.Load<InvokeCheckEvent>("Events/InvokeCheckEvent");
        _minimumMovableDistance.UseConstant = false;
        _minimumMovableDistance.Variable = Resources.Load<FloatVariable>("Variables/BoardMovers/MinimumMovableDistance");
        _snapSpeed.UseConstant = false;
        _snapSpeed.Variable = Resources.Load<FloatVariable>("Variables/BoardMovers/SnapSpeed");
        _easeType = iTween.EaseType.easeOutExpo;
        _moveTime.UseConstant = false;
        _moveTime.Variable = Resources.Load<FloatVariable>("Variables/BoardMovers/MoveTime");
        _maxSpeed.UseConstant = false;
        _maxSpeed.Variable = Resources.Load<FloatVariable>("Variables/BoardMovers/MaxSpeed");
        _canMove = true;
    }
}
