/*
 * Describes a movable block that covers a straight run of tiles sized by _extension and carries
 * ValueBehaviour children. SetValues marks the footprint blocked and writes each child's value
 * into the board, and CleanValues clears both. BoardMover calls CleanValues before a drag and
 * writes the new footprint itself when snapping. The footprint comes from GetFromToInfo: the
 * position is truncated to a tile and extended by Extension minus one. For example, position (2.5,
 * 3.5) with Extension (3, 1) covers tiles (2, 3) to (4, 3).
 */
using System.Collections.Generic;
using UnityEngine;

[SelectionBase]
/// <summary>
/// 移動ブロックがアタッチされたオブジェクトの大きさ情報を保持
/// </summary>
public class BoardGroup : MonoBehaviour
{
    public List<ValueBehaviour> ValueBehaviours { get => _valueBehaviours; set => _valueBehaviours = value; }
    public List<int> Values { get => _values; set => _values = value; }

    /// <summary>
    /// ボードの拡張長さ
    /// </summary>
    public Vector2Int Extension => _extension;
    [SerializeField]
    private List<ValueBehaviour> _valueBehaviours;
    [SerializeField]
    private List<int> _values;
    /// <summary>
    ///ボードの拡張長さ
    /// </summary>
    [SerializeField]
    private Vector2Int _extension;
    private BoxCollider _collider;
    /// <summary>
    /// The transform sits at the centre of the first tile, and this shifts it to the middle of the
    /// run. For example, Extension.x = 3 adds 3 * 0.5 - 0.5 = 1 in x. The x extension is checked
    /// first, and a 1x1 group returns the position unchanged.
    /// </summary>
    public Vector3 CenterPosition
    {
        get
        {
            if (_extension.x > 1)
            {
                //横の場合　X座標においてエクステンションの半分の数値分に座標をずらす
                return transform.position + new Vector3(_extension.x * 0.5f - 0.5f, 0, 0);
                //縦の場合　Z座標においてエクステンションの半分の数値分に座標をずらす
            }
            else if (_extension.y > 1)
            {
                return transform.position + new Vector3(0, 0, _extension.y * 0.5f - 0.5f);
            }
            return transform.position;
        }
    }

    public FromTo GetFromToInfo(Vector2 from)
    {
        // The casts truncate toward zero, so any point inside a tile with non-negative coordinates
        // maps to that tile.
        var fromTile = new Vector2Int((int)from.x, (int)from.y);
        // An Extension of (1, 1) gives From equal to To: a single tile.
        var toTile = fromTile + Extension - Vector2Int.one;

        return new FromTo(fromTile, toTile);
    }

    public void Reset()
    {
        // Unity calls Reset in the editor when the component is added or reset. It needs a child
        // named "Collider" with a BoxCollider, and sets that box to just under one tile.
        BoxCollider boxCollider = transform.Find("Collider").GetComponent<BoxCollider>();
        boxCollider.size = new Vector3(0.99f, 1, 0.9f);
    }

    public FromTo GetCurrentFromToInfo()
    {
        // Takes the world position reduced to two axes by ToVector2XZ as the start of the
        // footprint.
        return GetFromToInfo(transform.position.ToVector2XZ());
    }


    private void Awake()
    {
        _collider = transform.Find("Collider").GetComponent<BoxCollider>();

    }
    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        // Registers the group on the board when the scene starts.
        SetValues();

    }

    /// <summary>
    /// ブロックの値をボードに与える
    /// </summary>
    public void SetValues()
    {
        // Marks the tiles blocked before writing values; null list entries are skipped and leave
        // their tile's value unchanged.
        SetBlocked(true);
        foreach (var v in _valueBehaviours)
        {
            if (v != null)
            {
                v.SetToTileMap();
            }
        }
    }
    public void CleanValues()
    {
        // Unblocks the footprint and writes 0 at each child's current tile.
        SetBlocked(false);
        foreach (var v in _valueBehaviours)
        {
            if (v != null)
            {
                v.CleanToTileMap();
            }
        }
    }

    private void SetBlocked(bool v)
    {
        var fromTo = GetCurrentFromToInfo();
        // Loops are inclusive of To, covering every tile of the footprint.
        for (int z = fromTo.From.y; z <= fromTo.To.y; z++)
        {
            for (int x = fromTo.From.x; x <= fromTo.To.x; x++)
            {
                StageScene.s_board.SetBlocked(x, z, v);
            }
        }
    }
}
