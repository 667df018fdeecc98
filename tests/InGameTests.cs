/*
 * Plays levels in the ingame scene through PlayerTest's Play and Run and checks CarParkGameRule's
 * state, the UI texts, Time.timeScale and the printed lines. Tests set the rule's fields directly
 * (time, isWin, canControl, controlByOther) to reach a state quickly, then let waits run the game
 * on. A sound printed once is checked by splitting the output on its line, where one occurrence
 * gives two parts.
 */
using UnityEngine;
using Xunit;

public class InGameTests : PlayerTest
{
    [Fact]
    public void LevelStartsWithItsPrefabTheBikeTheClockAndTheCamera()
    {
        // The scene is loaded by hand here only to catch its music line; Play then sets level 2
        // and loads it again.
        Assert.Contains("music: InGame", Run("load ingame", "wait 0.2"));
        CarParkGameRule rule = Play(2);
        Assert.True(Shown("Level2"));
        Assert.False(Shown("Level1"));
        Assert.Equal(rule.levelCreator.startPoint.transform.position.ToString(), rule.userCar.transform.position.ToString());
        Assert.Equal("02:29", rule.uiCtrl.gameTimeText.text);
        Assert.Equal("01:40", rule.uiCtrl.starTimeText.text);
        Assert.Equal("0/2", rule.uiCtrl.goodText.text);
        Assert.Same(rule.userCar.transform.FindChild("CameraTarget"), rule.followCamera.target);
        Run("drive 36", "wait 0.5");
        Assert.Equal("36", rule.uiCtrl.speedInfo.speedText.text);
        Assert.False(Shown("FinalPoint"));
    }

    [Fact]
    public void ClockRunsDownStarsDropAndTimeOutFreezesTheGameOnce()
    {
        CarParkGameRule rule = Play(1);
        // The 0.6 s waits take the clock from 90.5 to 89.9 and later from 60.5 to 59.9, just under
        // 90 and 60 seconds, where the stars shown and the next star time are checked.
        rule.time = 90.5f;
        Run("wait 0.6");
        Assert.True(rule.uiCtrl.win.transform.FindChild("Star3").gameObject.activeSelf);
        Assert.Equal("01:00", rule.uiCtrl.starTimeText.text);
        rule.time = 60.5f;
        Run("wait 0.6");
        Assert.True(rule.uiCtrl.win.transform.FindChild("Star2").gameObject.activeSelf);
        Assert.False(rule.uiCtrl.win.transform.FindChild("Star1").gameObject.activeSelf);
        Assert.Equal("00:30", rule.uiCtrl.starTimeText.text);
        // With controlByOther set, a full second passes and the clock stays where it was.
        rule.userCar.controlByOther = true;
        float held = rule.time;
        Run("wait 1");
        Assert.Equal(held, rule.time);
        rule.userCar.controlByOther = false;
        // From 0.5 s left, 1.2 s shows Time Out! before the Fail panel, which follows within
        // another 0.5 s; over all 2.7 s only one TimeOut sound is printed.
        rule.time = 0.5f;
        string said = Run("wait 1.2");
        Assert.Equal("Time Out!", rule.uiCtrl.infoText.text);
        Assert.False(Shown("Fail"));
        said += Run("wait 0.5");
        Assert.True(Shown("Fail"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(2, (said + Run("wait 1")).Split("sound: TimeOut").Length);
    }

    [Fact]
    public void PauseFreezesAndResumesButIsRefusedWithoutControlOrAfterAWin()
    {
        CarParkGameRule rule = Play(1);
        Run("click CarParkGameRule ShowPause");
        Assert.True(Shown("Pause"));
        Assert.Equal(0, Time.timeScale);
        Run("click CarParkGameRule HidePause", "wait 1.1");
        Assert.False(Shown("Pause"));
        Assert.Equal(1, Time.timeScale);

        // Entering GetOn1 starts a pickup, which takes control from the bike, so pausing is
        // refused; with control given back, a won level refuses it too.
        Run("enter GetOn1", "click CarParkGameRule ShowPause");
        Assert.False(Shown("Pause"));
        rule.userCar.canControl = true;
        rule.isWin = true;
        Run("click CarParkGameRule ShowPause");
        Assert.False(Shown("Pause"));
    }

    [Fact]
    public void CrashExplodesOnceThenShowsTheFailPanel()
    {
        CarParkGameRule rule = Play(1);
        // OutSide is sent twice, a second apart; the camera takes its Dead view and the game runs
        // at half speed, yet only one explosion sound is printed.
        string said = Run("click CarParkGameRule OutSide", "wait 1", "click CarParkGameRule OutSide");
        Assert.Equal("Dead", rule.followCamera.nowFollowData.name);
        Assert.Equal(0.5f, Time.timeScale);
        said += Run("wait 1.2");
        Assert.False(rule.userCar.gameObject.activeSelf);
        said += Run("wait 3");
        Assert.Equal("Your motorcycle crashed!", rule.uiCtrl.infoText.text);
        Run("wait 2.2");
        Assert.True(Shown("Fail"));
        Assert.Equal(2, said.Split("sound: explosion").Length);
    }

    [Fact]
    public void CameraStepsThroughItsListIntoFirstViewAndWrapsButNotWithoutControl()
    {
        CarParkGameRule rule = Play(1);
        // CameraNextChange walks Camera1, Camera2 and FirstView, then wraps to Camera1; only
        // FirstView aims at the PartyBus component's FirstCamera and enables motorDriverFirstView.
        Run("click CarParkGameRule CameraNextChange");
        Assert.Equal("Camera2", rule.followCamera.nowFollowData.name);
        Run("click CarParkGameRule CameraNextChange");
        Assert.Equal("FirstView", rule.followCamera.nowFollowData.name);
        Assert.Same(rule.userCar.GetComponent<PartyBus>().FirstCamera.transform, rule.followCamera.target);
        Assert.True(rule.motorDriverFirstView.enabled);
        Run("click CarParkGameRule CameraNextChange");
        Assert.Equal("Camera1", rule.followCamera.nowFollowData.name);
        Assert.False(rule.motorDriverFirstView.enabled);
        // During a pickup the bike has no control, so the change is ignored.
        Run("enter GetOn1", "click CarParkGameRule CameraNextChange");
        Assert.Equal("Camera1", rule.followCamera.nowFollowData.name);
    }

    [Theory]
    [InlineData("OnMenu", 1, "Cover", 1)]
    [InlineData("OnLevelSelect", 1, "Garage", 1)]
    [InlineData("OnReset", 2, "ingame", 2)]
    [InlineData("OnNextLevel", 1, "Garage", 2)]
    [InlineData("OnNextLevel", 3, "Garage", 3)]
    [InlineData("OnNextLevel", 5, "Cover", 5)]
    public void LeavingGoesToItsSceneWithTimeRunningAgain(string button, int level, string scene, int levelAfter)
    {
        Play(level);
        // Time is stopped first so each row proves that leaving sets it back to 1; OnNextLevel
        // from level 5 goes to Cover with nowlevel unchanged.
        Time.timeScale = 0;
        Run("click CarParkGameRule " + button, "wait 0.1");
        Assert.Equal(scene, Application.loadedLevelName);
        Assert.Equal(levelAfter, Main.Sington().GetUserData().nowlevel);
        Assert.Equal(1, Time.timeScale);
    }
}
