/*
 * Plays stages through the host and checks saving, the drag tutorial, the menu and the scene each
 * exit leads to. OpenStage boots with the earlier stages cleared and opens stage n at build index
 * 4 + n. Stage state is read through Find and the static StageScene.s_board, and saved state is
 * reloaded from disk with Saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Playing a stage: dragging, scoring, clearing, the next scene and the in-game menu.</summary>
public class StageTests : HostTest
{
    [Fact]
    public void ClearingStage1WithTheTwoDragsSavesItAndOpensStage2()
    {
        OpenStage(1);
        Assert.Equal(0, Find<AnswerBehaviour>().Value);

        // Once BlockA moves up into the target's row its 2 is summed, but that alone does not
        // clear the stage.
        Run("drag 180 600 180 960", "wait 2");
        Assert.Equal(2, Find<AnswerBehaviour>().Value);
        Assert.False(Saved().Cleared[0]);

        // The second drag brings the other block into the target's column; the 8 s wait covers the
        // clear and the move to stage 2 at build index 6. LastStage stays 0, as OpenStage(1) set
        // it.
        Run("drag 60 1320 540 1320", "wait 8");

        Assert.Equal(6, Scene);
        var saved = Saved();
        Assert.True(saved.Cleared[0]);
        Assert.Equal(1, saved.ClearedCount);
        Assert.Equal(0, saved.LastStage);
    }

    [Fact]
    public void TheDragTutorialShowsOnceOnTheFirstStagesAndGoesAfterAPressOnABlock()
    {
        OpenStage(1, p => p.TutDragViewed = false);

        Assert.NotNull(Find<DragTutorial>());
        // The tutorial is recorded as viewed as soon as it shows.
        Assert.True(Saved().TutDragViewed);

        // A tap away from the blocks leaves the tutorial up; a press on BlockA at (180, 600)
        // removes it between 0.5 s and 1 s later.
        Run("tap 540 1200", "wait 3");
        Assert.NotNull(Find<DragTutorial>());

        Run("tap 180 600", "wait 0.5");
        Assert.NotNull(Find<DragTutorial>());
        Run("wait 0.5");
        Assert.Null(Find<DragTutorial>());

        // Going back to stage select and into stage 1 again shows no tutorial, since the saved
        // flag now holds.
        Run("key escape", "tap 540 960", "wait 3");
        Assert.Equal(5, Scene);
        Assert.Null(Find<DragTutorial>());
    }

    [Fact]
    public void MenuBgmAndSfxTurnTheMixerVolumesOffAndBackOn()
    {
        OpenStage(2);

        Run("click Menu", "wait 1", "click Bgm", "wait 1", "click Sfx", "wait 1");
        var mixer = Audio._mixerControl;
        // The system volume is expected to go off with the effects; turning both back on restores
        // music to -22 and effects to -6.
        Assert.Equal(-80f, mixer.GetMusicVolume());
        Assert.Equal(-80f, mixer.GetSFXVolume());
        Assert.Equal(-80f, mixer.GetSystemVolume());
        Assert.False(Audio.MusicOn || Audio.SfxOn);

        Run("click Bgm", "click Sfx", "wait 1");
        Assert.Equal(-22f, mixer.GetMusicVolume());
        Assert.Equal(-6f, mixer.GetSFXVolume());
    }

    [Fact]
    public void MenuOpensWithItsIconsAndClosesOnATouchOnTheBoard()
    {
        OpenStage(2);

        Run("click Menu", "wait 1");
        Assert.True(GameObject.Find("Bgm").GetComponent<UnityEngine.UI.Button>().enabled);

        // A tap on the board while the menu is open closes it, after which its Bgm button no
        // longer exists.
        Run("tap 540 960", "wait 1");
        Assert.Null(GameObject.Find("Bgm"));
    }

    [Fact]
    public void ReplayReloadsTheStageWithTheBlocksBackInPlace()
    {
        OpenStage(2);
        var before = Find<StageScene>();
        Run("drag 180 600 180 960", "wait 1");
        Assert.Equal(2, StageScene.s_board.GetValue(1, 4));

        // A new StageScene instance shows the scene was reloaded, with BlockA and its value back
        // at (1, 1).
        Run("click Menu", "wait 1", "click Replay", "wait 3");

        Assert.Equal(6, Scene);
        Assert.NotSame(before, Find<StageScene>());
        Assert.Equal(new Vector3(1.5f, 0f, 1.5f), GameObject.Find("BlockA").transform.position);
        Assert.Equal(2, StageScene.s_board.GetValue(1, 1));
        Assert.Equal(0, StageScene.s_board.GetValue(1, 4));
    }

    [Fact]
    public void BackSavesTheLastStageAndOpensStageSelect()
    {
        OpenStage(3);
        // LastStage is overwritten and saved first, so the expected 2 can only come from leaving
        // the stage; stage 3 is stored zero-based as 2.
        GameHost.Progress.LastStage = 0;
        GameHost.Progress.Save();

        Run("click Menu", "wait 1", "click Back");

        Assert.Equal(3, Scene);
        Assert.Equal(2, Saved().LastStage);
    }

    [Fact]
    public void BackKeySavesTheLastStageAndOpensStageSelect()
    {
        OpenStage(3);
        GameHost.Progress.LastStage = 0;
        GameHost.Progress.Save();

        Run("key escape");

        Assert.Equal(3, Scene);
        Assert.Equal(2, Saved().LastStage);
    }

    [Fact]
    public void ToNextOpensTheExplanationWhenTheNextStageHasAnUnviewedOne()
    {
        OpenStage(3);

        // The OpenStage save marks only explanation 1 viewed, so the next stage's unviewed
        // explanation sends ToNext to scene 4.
        Find<StageScene>().ToNext();
        Run("wait 3");

        Assert.Equal(4, Scene);
        Assert.Equal("Explanation02", Find<TutorialController>().name);
    }

    [Fact]
    public void ClearingTheLastStageOpensTheCreditsWithTheTitleMusicAndStageSelectAfter()
    {
        // Every explanation is marked viewed, so only the credits can come between stage 80 and
        // what follows.
        OpenStage(80, p => p.ExplanationsViewed = Enumerable.Repeat(true, p.ExplanationsViewed.Length).ToArray());

        Solve();
        Run("wait 2");
        Assert.Equal(2, Scene);
        Assert.True(Saved().ClearedCreditViewed);
        Assert.True(Audio.Music.IsPlaying(Bgms.Title));
        Assert.Equal(-22f, Audio._mixerControl.GetMusicVolume());

        // Build index 14 is stage 10 by the 4 + n rule; with the credits already viewed, its
        // ToNext is expected to lead to stage select.
        UnityEngine.SceneManagement.SceneManager.LoadScene(14);
        Run("wait 3");
        Find<StageScene>().ToNext();
        Run("wait 3");
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void CheckAnswersLeavesTheStageUnclearedWhileATargetMisses()
    {
        OpenStage(2);
        Run("drag 180 600 180 960", "wait 2");

        // After one drag the target is still short, so checking leaves the stage open at build
        // index 6 with Cleared[1] unset.
        Find<StageScene>().CheckAnswers();
        Run("wait 5");

        Assert.Equal(6, Scene);
        Assert.False(Saved().Cleared[1]);
    }
}
