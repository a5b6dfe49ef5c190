/*
 * Drives the whole game through GameHost with text commands and checks the scene reached and the
 * saved or audio state. Build indices used are 1 for the title, 2 credits, 3 stage select, 4
 * explanation, and 4 + n for stage n. Where needed, a test seeds the save folder with SaveProgress
 * before booting, then runs taps, drags, clicks, keys and waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Start, title, credits, stage select and explanation, and the loading and audio they use.</summary>
public class HostJobTests : HostTest
{
    [Fact]
    public void StartLoadsSavedProgressAndOpensTheTitleWithItsMusic()
    {
        // The save is written before Boot, so the title opens with progress loaded from disk.
        SaveProgress(p =>
        {
            p.Cleared[0] = true;
            p.LastStage = 1;
        });

        Boot();

        Assert.Equal(1, Scene);
        Assert.True(GameHost.Progress.Cleared[0]);
        Assert.Equal(1, GameHost.Progress.LastStage);
        Assert.True(Audio.Music.IsPlaying(Bgms.Title));
        Assert.NotNull(GameObject.Find("App"));
    }

    [Fact]
    public void TapOnTheTitleOpensStageSelect()
    {
        Boot("tap 540 960");

        Assert.Equal(3, Scene);
    }

    [Fact]
    public void CreditThenBackReturnsToTheTitle()
    {
        Boot("click Credit");
        Assert.Equal(2, Scene);

        Run("click Back");
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void CreditsRestartTheTitleMusicWhenItWasSilenced()
    {
        Boot();
        Audio.Music.Stop(Bgms.Title);
        // -80 dB is the floor of Unity's audio mixer, so the music is both stopped and silent
        // before the credits open; a second later they are expected to have brought back the title
        // track at -22.
        Audio._mixerControl.SetMusicVolume(-80f);

        Run("click Credit", "wait 1");

        Assert.True(Audio.Music.IsPlaying(Bgms.Title));
        Assert.Equal(-22f, Audio._mixerControl.GetMusicVolume());
    }

    [Fact]
    public void TapOnTheCentredBoardOpensItsExplanationThenATouchSavesItViewedAndOpensTheStage()
    {
        // The second centre tap picks the first board, and since explanation 1 has not been
        // viewed, scene 4 opens rather than stage 1.
        Boot("tap 540 960", "tap 540 960");
        Assert.Equal(4, Scene);
        Assert.Equal("Explanation01", Find<TutorialController>().name);

        // A touch right after opening is expected to be ignored; only after a 4 s wait does a
        // touch move on to stage 1 at scene 5 and record the explanation as viewed.
        Run("tap 540 960");
        Assert.Equal(4, Scene);

        Run("wait 4", "tap 540 960");
        Assert.Equal(5, Scene);
        Assert.True(Saved().ExplanationsViewed[0]);
    }

    [Fact]
    public void StageSelectShowsClearedPlusOneBoardsAndPutsTheLockPanelAfterThem()
    {
        SaveProgress(p =>
        {
            for (int i = 0; i < 4; i++)
            {
                p.Cleared[i] = true;
            }
            p.LastStage = 3;
        });

        Boot("tap 540 960");

        var stages = GameObject.Find("StagesParent").transform;
        // Four cleared stages give five shown boards, 0 to 4; the lock panel sits one Offset
        // further at 5 × Offset, and the camera starts on LastStage 3.
        var shown = Enumerable.Range(0, 80).Where(i => stages.GetChild(i).gameObject.activeSelf).ToArray();
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, shown);
        Assert.Equal(5 * SelectStage.Offset, stages.Find("LockPanel").position.z, 3);
        Assert.Equal(3 * SelectStage.Offset, Camera.main.transform.position.z, 3);
    }

    [Fact]
    public void SwipesSnapTheCameraFromBoardToBoard()
    {
        SaveProgress(p =>
        {
            for (int i = 0; i < 10; i++)
            {
                p.Cleared[i] = true;
            }
            p.LastStage = 5;
        });
        Boot("tap 540 960");

        // LastStage 5 puts the camera on board 5; an upward drag moves it on to 6, and two
        // downward drags go back two boards to 4. Tapping board 4 opens stage 5, build index 4 + 5
        // = 9.
        Run("drag 540 600 540 1800", "wait 1");
        Assert.Equal(6 * SelectStage.Offset, Camera.main.transform.position.z, 3);

        Run("drag 540 1800 540 600", "drag 540 1800 540 600", "wait 1");
        Assert.Equal(4 * SelectStage.Offset, Camera.main.transform.position.z, 3);

        Run("tap 540 960");
        Assert.Equal(9, Scene);
    }

    [Fact]
    public void BackKeyOnStageSelectReturnsToTheTitle()
    {
        Boot("tap 540 960", "key escape");

        Assert.Equal(1, Scene);
    }

    [Fact]
    public void SceneLoaderIgnoresASecondFadeToSceneDuringAFade()
    {
        Boot();
        var loader = Find<SceneLoader>();

        // The second call comes while the first fade runs and is expected to be dropped, so the
        // scene ends at 2, not 3.
        loader.FadeToScene(2);
        loader.FadeToScene(3);
        Run("wait 3");

        Assert.Equal(2, Scene);
        Assert.False(loader.Fading);
    }

    [Fact]
    public void MusicAndSfxPlayStopAndReportPlayingByName()
    {
        Boot();

        Audio.Music.Play(Bgms.InGame01);
        Audio.Music.Stop(Bgms.Title);
        Audio.Sfx.Play(Sfxs.StageClear);
        // An unknown track name is expected to be ignored rather than throw, and it reports as not
        // playing.
        Audio.Music.Play("NoSuchTrack");

        Assert.True(Audio.Music.IsPlaying(Bgms.InGame01));
        Assert.False(Audio.Music.IsPlaying(Bgms.Title));
        Assert.False(Audio.Music.IsPlaying("NoSuchTrack"));
        Assert.True(Audio.Sfx.IsPlaying(Sfxs.StageClear));
        Assert.False(Audio.Sfx.IsPlaying(Sfxs.StageSelect));

        Run("wait 1.1");
        Assert.True(Audio.Music.IsPlaying(Bgms.InGame01));
        Assert.False(Audio.Sfx.IsPlaying(Sfxs.StageClear));
    }

    [Fact]
    public void AudioManagerFadesTheMusicVolumeToItsTargetThenCallsBack()
    {
        Boot();
        var ended = false;

        // From the -22 music level the credits tests expect, a linear fade to -50 is at -36 half
        // way, the centre of the -45 to -27 range.
        Audio.SetMusicVolume(-50f, 0.5f, () => ended = true);
        Run("wait 0.25");
        var halfway = Audio._mixerControl.GetMusicVolume();
        Run("wait 0.5");

        Assert.InRange(halfway, -45f, -27f);
        Assert.Equal(-50f, Audio._mixerControl.GetMusicVolume());
        Assert.True(ended);
    }
}
