using UnityEngine;

public partial class BoardMover
{
    /// <summary>
    /// Checks the swept cells lowX..highX by lowZ..highZ in the direction of the move and holds
    /// the target (the anchor tile position) back so the block stops just before the first blocked
    /// cell. Off-board cells read as blocked, so the edge stops it too.
    /// </summary>
    private void CheckBlockedAndCalculateTargetPosition(Board board, int lowX, int highX, int lowZ, int highZ, FromTo fromTo, ref Vector3 target)
    {
        var horizontal = fromTo.IsSame ? _moveDirection == MoveDirection.Horizontal : fromTo.IsHorizontal;
        var extension = _boardGroup.Extension;

        if (horizontal)
        {
            var forward = target.x > transform.position.x;
            for (int i = 0; i <= highX - lowX; i++)
            {
                var x = forward ? lowX + i : highX - i;
                for (int z = lowZ; z <= highZ; z++)
                {
                    if (board.GetBlocked(x, z))
                    {
                        target.x = forward ? Mathf.Min(target.x, x - extension.x + 0.5f) : Mathf.Max(target.x, x + 1.5f);
                        return;
                    }
                }
            }
        }
        else
        {
            var forward = target.z > transform.position.z;
            for (int i = 0; i <= highZ - lowZ; i++)
            {
                var z = forward ? lowZ + i : highZ - i;
                for (int x = lowX; x <= highX; x++)
                {
                    if (board.GetBlocked(x, z))
                    {
                        target.z = forward ? Mathf.Min(target.z, z - extension.y + 0.5f) : Mathf.Max(target.z, z + 1.5f);
                        return;
                    }
                }
            }
        }
    }
}
