using UnityEngine;
using GarviLio.Achievement;
using Xunit;

/// <summary>The back-key quit dialog, the rating dialog and achievements on their stand-ins.</summary>
public class AndroidAndAchievementTests : HostTest
{
    [Fact]
    public void BackKeyOnTheTitleAsksToQuitAndYesQuits()
    {
        Boot("key escape");
        Assert.Equal("Quit Application?", AndroidJavaObject.ShownDialog.Message);

        Run("dialog yes");

        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void NoInTheQuitDialogKeepsTheTitle()
    {
        Boot("key escape", "dialog no", "wait 1");

        Assert.False(EngineHost.QuitRequested);
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void ClearingTheLastStageOfTheme1ReportsItsAchievement()
    {
        OpenStage(16);

        Solve();

        Assert.Contains("[gpgs] report progress ACHIEVEMENT_ID_1 100", Output);
        // The trailing space makes this match only id 2 followed by its progress value, so a
        // longer id that starts with it is not mistaken for it.
        Assert.DoesNotContain("ACHIEVEMENT_ID_2 ", Output);
    }

    [Fact]
    public void CheckReportsNoThemeWithAnUnclearedStage()
    {
        SaveProgress(p =>
        {
            for (int i = 0; i <= 33; i++)
            {
                // Every stage from 0 to 33 is cleared except index 7, and the assertions take that
                // to leave theme 2 complete but themes 1 and 3 not.
                p.Cleared[i] = i != 7;
            }
        });
        Boot();

        Find<AchievementManager>().Check();

        Assert.Contains("report progress ACHIEVEMENT_ID_2 100", Output);
        Assert.DoesNotContain("ACHIEVEMENT_ID_1 ", Output);
        Assert.DoesNotContain("ACHIEVEMENT_ID_3 ", Output);
    }

    [Fact]
    public void AchievementsButtonTriesToSignInAndShowsNoAchievementsUIWhenItFails()
    {
        Boot("click Achievements");

        Assert.Contains("[gpgs] sign-in failed", Output);
        Assert.DoesNotContain("[social] show achievements UI", Output);
    }

    [Fact]
    public void MovingOnToStage47TheFirstTimeAsksForARatingThatOpensTheStore()
    {
        OpenStage(46);

        Solve();
        Assert.Equal("Rate our game on Google play!", AndroidJavaObject.ShownDialog.Message);
        Run("dialog yes");

        Assert.Equal(51, Scene);
        Assert.Contains("[app] open URL market://details?id=", Output);
    }
}
