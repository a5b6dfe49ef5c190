/*
 * Sums the board values that reach this cell along its row and column and compares the total with
 * a target number. Awake caches the ShapeVisualizer and Animator, and Start marks this cell as
 * blocked on the shared StageScene.s_board. ScrapValues recomputes the total from the board. When
 * the total changes, it reshapes the visual and fires the "Correct" trigger if the new total
 * matches. CheckAnswer only reads the last computed total, so ScrapValues must run before it gives
 * a meaningful result.
 */
using UnityEngine;

public class AnswerBehaviour : MonoBehaviour
{
    private ShapeVisualizer _visualizer;
    private Animator _animator;

    [SerializeField]
    private int _answer;

    public int Answer
    {
        get => _answer;
        set => _answer = value;
    }

    [SerializeField]
    private FromTo _horizontalFromTo;

    [SerializeField]
    private FromTo _verticalFromTo;

    /// <summary>
    /// Holds the total from before the latest ScrapValues call; it is used only to detect whether
    /// the total changed.
    /// </summary>
    private int _prevValue;
    public FromTo HorizontalFromTo => _horizontalFromTo;
    public FromTo VerticalFromTo => _verticalFromTo;
    public int Value => _value;

    /// <summary>
    /// Stays 0 until the first ScrapValues call, so CheckAnswer returns false before then, because
    /// Start rejects targets below 1 with an error.
    /// </summary>
    private int _value = 0;
    private void Awake()
    {
        _visualizer = GetComponent<ShapeVisualizer>();
        _animator = GetComponent<Animator>();
    }

    private void Start()
    {
        if (_answer < 1)
        {
            Debug.LogError("Answer below 1 is not allowed");
        }

        var board = StageScene.s_board;
        // Blocking its own cell keeps moving groups from stopping on it. The scans start one tile
        // away, so this cell's own value is never added.
        board.SetBlocked(transform.position.ToBoardVector2(), true);
    }
    public bool CheckAnswer()
    {
        if (_value == _answer)
        {
            return true;
        }
        return false;
    }

    public void ScrapValues()
    {
        _prevValue = _value;
        var board=StageScene.s_board;

        // The row and column sums are simply added. A tile counted in both directions would need
        // to be this cell itself, and the scans skip it.
        _value = ScrapValuesHorizontally(board) + ScrapValuesVertically(board);
        // The visual and animation react only to a change, so repeated calls with the same total
        // do not replay the "Correct" trigger.
        if (_prevValue != _value)
        {
            var isCorrect = _value == _answer;
            _visualizer.ChangeShape(_value);
            if (isCorrect)
            {
                _animator.SetTrigger("Correct");
            }
        }
    }

    private int ScrapValuesVertically(Board board)
    {
        var value = 0;
        var isBlocked = false;
        var valueTile = 0;
        var coord = transform.position.ToBoardVector2();
        // Walks down from the row just below this cell to coord.y + From.y, so From.y is expected
        // to be negative. For example, coord.y = 4 and From.y = -2 visit rows 3 and 2. If From.y
        // is 0 or more, the loop does not run.
        for (int i = coord.y - 1; i >= coord.y + _verticalFromTo.From.y; i--)
        {
            isBlocked = board.GetBlocked(coord.x, i);
            valueTile = board.GetValue(coord.x, i);
            // A blocked tile with value 0 ends the scan. Off-board tiles also stop it, because
            // Board reports them as blocked with value 0. Blocked tiles that carry a value, such
            // as placed group tiles, are added and the scan continues past them.
            if (isBlocked && valueTile == 0)
            {
                break;
            }
            else
            {
                value += valueTile;
            }
        }
        // Same walk upward, through row coord.y + To.y; a To.y of 0 or less gives no steps.
        for (int i = coord.y + 1; i <= coord.y + _verticalFromTo.To.y; i++)
        {
            isBlocked = board.GetBlocked(coord.x, i);
            valueTile = board.GetValue(coord.x, i);
            if (isBlocked && valueTile == 0)
            {
                break;
            }
            else
            {
                value += valueTile;
            }
        }
        return value;
    }

    private int ScrapValuesHorizontally(Board board)
    {
        var value = 0;
        var isBlocked = false;
        var valueTile = 0;
        var coord = transform.position.ToBoardVector2();
        // Horizontal counterpart of the vertical scan, walking left down to coord.x + From.x. For
        // example, x = 5 and From.x = -3 visit columns 4, 3 and 2.
        for (int i = coord.x - 1; i >= coord.x + _horizontalFromTo.From.x; i--)
        {
            isBlocked = board.GetBlocked(i, coord.y);
            valueTile = board.GetValue(i, coord.y);
            if (isBlocked && valueTile == 0)
            {
                break;
            }
            else
            {
                value += valueTile;
            }
        }
        // Walks right through column coord.x + To.x, with the same stop rule.
        for (int i = coord.x + 1; i <= coord.x + _horizontalFromTo.To.x; i++)
        {
            isBlocked = board.GetBlocked(i, coord.y);
            valueTile = board.GetValue(i, coord.y);
            if (isBlocked && valueTile == 0)
            {
                break;
            }
            else
            {
                value += valueTile;
            }
        }
        return value;
    }



    /// <summary>
    /// Draws the four scan limits as blue lines in the editor. The vertical limits use
    /// Vector3.forward because board rows lie along world z. The previous gizmo colour is restored
    /// afterwards.
    /// </summary>
    private void OnDrawGizmos()
    {
        var color = Gizmos.color;
        Gizmos.color = Color.blue;
        var horizontalFrom = transform.position + _horizontalFromTo.From.x * Vector3.right;
        var horizontalTo = transform.position + _horizontalFromTo.To.x * Vector3.right;
        var verticalFrom = transform.position + _verticalFromTo.From.y * Vector3.forward;
        var verticalTo = transform.position + _verticalFromTo.To.y * Vector3.forward;
        Gizmos.DrawLine(transform.position, horizontalFrom);
        Gizmos.DrawLine(transform.position, horizontalTo);
        Gizmos.DrawLine(transform.position, verticalFrom);
        Gizmos.DrawLine(transform.position, verticalTo);
        Gizmos.color = color;
    }

}
