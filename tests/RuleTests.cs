/*
 * Checks the lower-level rules stage play depends on: the binary save and its handling of
 * wrong-sized files, the board's edges and snapshot, timer overshoot, segment crossing, tile
 * rounding and how a target sums values. Save tests write through SaveProgress and read back with
 * Saved, both on the test's own folder. Stage tests open stage 2 with OpenStage and edit the
 * static StageScene.s_board directly before calling the method under test.
 */
using System.IO;
using System.Linq;
using QUAVIRA;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: saving, the board, timing, coordinates and sums.</summary>
public class RuleTests : HostTest
{
    [Fact]
    public void ProgressSaveOverALongerFileThenLoadRestoresEveryFieldFromAnExactSizeFile()
    {
        // A 120-byte file of ones is put in place first; the later 91-byte length check shows Save
        // replaces the file rather than writing over its start and leaving stale bytes behind.
        File.WriteAllBytes(Path.Combine(SaveFolder, "progress.pgs"), Enumerable.Repeat((byte)1, 120).ToArray());
        SaveProgress(p =>
        {
            p.Cleared[3] = true;
            p.Cleared[79] = true;
            p.ExplanationsViewed[1] = true;
            p.TutDragViewed = true;
            p.ClearedCreditViewed = true;
            p.LastStage = 42;
        });

        var loaded = Saved();

        Assert.Equal(91, new FileInfo(Path.Combine(SaveFolder, "progress.pgs")).Length);
        Assert.Equal(new[] { 3, 79 }, Enumerable.Range(0, 80).Where(i => loaded.Cleared[i]));
        Assert.Equal(new[] { false, true, false, false, false }, loaded.ExplanationsViewed);
        Assert.True(loaded.TutDragViewed);
        Assert.True(loaded.ClearedCreditViewed);
        Assert.Equal(42, loaded.LastStage);
    }

    [Fact]
    public void ProgressLoadOfALongerOrShorterFileKeepsWhatTheFileHolds()
    {
        SaveProgress(p =>
        {
            p.Cleared[3] = true;
            p.Cleared[70] = true;
            p.TutDragViewed = true;
            p.LastStage = 42;
        });
        var path = Path.Combine(SaveFolder, "progress.pgs");
        var save = File.ReadAllBytes(path);

        // A stale byte after the save: every field is still read in place.
        File.WriteAllBytes(path, save.Append((byte)1).ToArray());
        var longer = Saved();
        // Cut inside the Cleared block: what is there is read, and loading stops at the end.
        File.WriteAllBytes(path, save.Take(50).ToArray());
        var shorter = Saved();

        Assert.Equal(new[] { 3, 70 }, Enumerable.Range(0, 80).Where(i => longer.Cleared[i]));
        Assert.True(longer.TutDragViewed);
        Assert.Equal(42, longer.LastStage);
        // With 50 bytes, Cleared[3] lies inside the cut and survives while Cleared[70] lies past
        // it; TutDragViewed and LastStage keep their unset values.
        Assert.Equal(new[] { 3 }, Enumerable.Range(0, 80).Where(i => shorter.Cleared[i]));
        Assert.False(shorter.TutDragViewed);
        Assert.Equal(0, shorter.LastStage);
    }

    [Fact]
    public void BoardReadsOffBoardCellsAsBlockedAndEmptyAndRevertsToItsSnapshot()
    {
        EngineHost.Reset();
        var board = ScriptableObject.CreateInstance<Board>();
        // 81 entries make a 9 by 9 board, all blocked but one cell.
        board.InitialBlocked = Enumerable.Repeat(true, 81).ToArray();
        // Index2D takes its coordinates the other way round from GetBlocked: the cell freed here
        // reads back as GetBlocked(3, 2) false while GetBlocked(2, 3) stays true.
        board.InitialBlocked[board.Index2D(2, 3)] = false;
        board.Blocked = new bool[81];
        board.SetInitialBlockedToBlocked();
        board.SetValue(8, 8, 5);
        // The snapshot is taken while (8, 8) holds 5, so reverting restores that 5 and discards
        // the later edits to (1, 1).
        board.SetOriginals();

        // Coordinates outside 0 to 8 on either axis read as blocked, and GetValue reads them as 0.
        Assert.True(board.GetBlocked(-1, 0) && board.GetBlocked(0, 9) && board.GetBlocked(new Vector2Int(9, 4)));
        Assert.Equal(0, board.GetValue(9, 8));
        Assert.True(board.GetBlocked(2, 3));
        Assert.False(board.GetBlocked(3, 2));

        board.SetValue(1, 1, 4);
        board.SetBlocked(1, 1, true);
        board.SetValue(8, 8, 0);
        board.RevertToOriginals();

        Assert.Equal(0, board.GetValue(1, 1));
        Assert.False(board.GetBlocked(1, 1));
        Assert.Equal(5, board.GetValue(new Vector2Int(8, 8)));
    }

    [Fact]
    public void TimerKeepsItsOvershootWhenItCompletes()
    {
        var timer = new Timer(1f);

        // 0.9 + 0.3 = 1.2 passes the 1 s duration; the 0.2 overshoot is carried into CurrentTime,
        // so Percent is 0.2 / 1 = 0.2 rather than 0 or 1.
        Assert.False(timer.Tick(0.9f));
        Assert.True(timer.Tick(0.3f));
        Assert.Equal(0.2f, timer.CurrentTime, 4);
        Assert.Equal(0.2f, timer.Percent, 4);
    }

    [Fact]
    public void CrossCoordFindsWhereAHorizontalAndAVerticalSegmentMeet()
    {
        var row = new FromTo(new Vector2Int(0, 2), new Vector2Int(4, 2));
        var column = new FromTo(new Vector2Int(3, 0), new Vector2Int(3, 5));
        var farColumn = new FromTo(new Vector2Int(6, 0), new Vector2Int(6, 5));
        var otherRow = new FromTo(new Vector2Int(0, 4), new Vector2Int(8, 4));

        // The row spans x 0 to 4 at y 2 and the column spans y 0 to 5 at x 3, so they meet at (3,
        // 2) in either argument order.
        Assert.Equal(new Vector2Int(3, 2), FromTo.CrossCoord(row, column));
        Assert.Equal(new Vector2Int(3, 2), FromTo.CrossCoord(column, row));
        // A column at x 6 lies outside the row's x range, and two rows never cross; both give (-1,
        // -1).
        Assert.Equal(new Vector2Int(-1, -1), FromTo.CrossCoord(row, farColumn));
        Assert.Equal(new Vector2Int(-1, -1), FromTo.CrossCoord(row, otherRow));
    }

    [Fact]
    public void ToTileIntFloorsBelowZeroAndTruncatesAbove()
    {
        // -0.5 floors to -1 where truncation would give 0, so a negative position falls in the
        // tile below.
        Assert.Equal(-1, (-0.5f).ToTileInt());
        Assert.Equal(-2, (-1.2f).ToTileInt());
        Assert.Equal(2, 2.7f.ToTileInt());
    }

    [Fact]
    public void ScrapValuesPassesValuedBlocksAndStopsAtABlockedEmptyCell()
    {
        OpenStage(2);
        var board = StageScene.s_board;
        // Row of the target (4,4): a valued block at (6,4), a wall at (7,4), a value behind it.
        board.SetBlocked(6, 4, true);
        board.SetValue(6, 4, 2);
        board.SetBlocked(7, 4, true);
        board.SetBlocked(8, 4, true);
        board.SetValue(8, 4, 4);
        // Column: a valued block at (4,2) beyond an open cell.
        board.SetBlocked(4, 2, true);
        board.SetValue(4, 2, 1);
        var target = Find<AnswerBehaviour>();

        // Only row 4 and column 4 through the target count: 2 at (6, 4) plus 1 at (4, 2) gives 3,
        // while the 4 at (8, 4) behind the wall is left out.
        target.ScrapValues();

        Assert.Equal(3, target.Value);
    }

    [Fact]
    public void AStageClearsOnlyWhenTheSumMeetsTheAnswerExactlyAndNotWhenItOvershoots()
    {
        OpenStage(2);
        var board = StageScene.s_board;
        var target = Find<AnswerBehaviour>();
        // With the answer 7, the first sum is 5 + 4 = 9, an overshoot; after (4, 2) drops to 2 it
        // is 5 + 2 = 7, an exact match. Cleared[1] is stage 2's flag.
        target.Answer = 7;
        board.SetBlocked(6, 4, true);
        board.SetValue(6, 4, 5);
        board.SetBlocked(4, 2, true);
        board.SetValue(4, 2, 4);

        target.ScrapValues();
        Find<StageScene>().CheckAnswers();
        var overshot = Saved().Cleared[1];
        board.SetValue(4, 2, 2);
        target.ScrapValues();
        Find<StageScene>().CheckAnswers();

        Assert.False(overshot);
        Assert.True(Saved().Cleared[1]);
    }

    [Fact]
    public void DraggedBlockStopsBeforeABlockedCellAndAtTheBoardsEdge()
    {
        OpenStage(2);
        var blockA = GameObject.Find("BlockA").transform;

        // Screen x 180 and y 600 land on BlockA's cell centred at (1.5, 1.5), so 120 pixels make
        // one cell. The first drag brings the block up to row 4; the second, aimed at x 1020,
        // stops it at column 3 because the target's cell (4, 4) is blocked.
        Run("drag 180 600 180 960", "wait 1", "drag 180 960 1020 960", "wait 1");

        Assert.Equal(new Vector3(3.5f, 0f, 4.5f), blockA.position);
        Assert.Equal(2, StageScene.s_board.GetValue(3, 4));
        Assert.True(StageScene.s_board.GetBlocked(4, 4));

        // Dragging from the block's new screen x 420 to -300, past the screen edge, stops it at
        // column 0 and clears its old cell.
        Run("drag 420 960 -300 960", "wait 1");

        Assert.Equal(new Vector3(0.5f, 0f, 4.5f), blockA.position);
        Assert.Equal(2, StageScene.s_board.GetValue(0, 4));
        Assert.Equal(0, StageScene.s_board.GetValue(3, 4));
    }
}
