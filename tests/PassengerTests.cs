/*
 * Plays whole missions: Deliver enters a pickup zone, gives 4 s for the walk-on, enters the
 * matching drop-off zone and gives 3 s for the walk-off, while Passenger finds a mission's rider
 * by number. Tests check the pickup stop and walk, the side the rider comes from, the delivery
 * count, the win with its stars and money, skids on fast arrival, and free mode. Sides are read in
 * the bike's own frame, where negative x is left.
 */
using ElviLio.MotorkBuslib;
using UnityEngine;
using Xunit;

public class PassengerTests : PlayerTest
{
    void Deliver(int mission)
    {
        Run("enter GetOn" + mission, "wait 4", "enter GetOff" + mission, "wait 3");
    }

    static Passager Passenger(int mission)
    {
        return GameObject.Find("Passager" + mission).GetComponent<Passager>();
    }

    [Fact]
    public void PickupStopsTheBikeAndTheWaitingPassengerTurnsWalksOnAndSits()
    {
        CarParkGameRule rule = Play(4);
        Passager passager = Passenger(1);
        // Before the pickup the drop-off zone is inactive, so entering it only prints a notice.
        Assert.Contains("nothing active is named GetOff1", Run("enter GetOff1"));
        string said = Run("drive 20", "enter GetOn1");
        Assert.Contains("sound: whistling", said);
        Assert.Contains("sound: PassagerCall", said);
        // The pickup takes control from the bike, and the waiting passenger has turned to face
        // along +x.
        Assert.False(rule.userCar.canControl);
        Assert.True(passager.transform.forward.x > 0.9f);
        Run("wait 1.6");
        Assert.True(passager.isGettingOn);
        // Mission 1's passenger walks up on the bike's left and can be skipped; seated means
        // parented to the seat target, with control back and the drop-off zone swapped in for the
        // pickup.
        Assert.True(rule.userCar.transform.InverseTransformPoint(passager.transform.position).x < 0);
        Assert.True(rule.uiCtrl.skipButton.gameObject.activeSelf);
        Run("wait 3");
        Assert.False(passager.isGettingOn);
        Assert.Same(rule.userCarDriverAnimator.passagerTargetTransform, passager.transform.parent);
        Assert.True(rule.userCar.canControl);
        Assert.False(rule.uiCtrl.skipButton.gameObject.activeSelf);
        Assert.True(Shown("GetOff1"));
        Assert.False(Shown("GetOn1"));
        Run("click CarParkGameRule ShowTip1", "click CarParkGameRule ShowTip3");
        Assert.True(Shown("Tip3") && !Shown("Tip1"));
    }

    [Fact]
    public void RightSidePassengerTakesTheRightPathAndTheSkipEndsTheWalkInTheSeat()
    {
        CarParkGameRule rule = Play(2);
        Deliver(1);
        Passager passager = Passenger(2);
        Run("enter GetOn2", "wait 1.6");
        // Mission 2's passenger comes from the right, where the skip button stays hidden, yet the
        // skip call still ends the walk and within 0.6 s the rider sits exactly on the seat.
        Assert.True(rule.userCar.transform.InverseTransformPoint(passager.transform.position).x > 0);
        Assert.False(rule.uiCtrl.skipButton.gameObject.activeSelf);
        Run("click CarParkGameRule SkipThePasagerWalkAnimator");
        Assert.False(passager.isGettingOn);
        Run("wait 0.6");
        Assert.Equal(rule.userCarDriverAnimator.passagerTargetTransform.position.ToString(), passager.transform.position.ToString());
        Assert.True(Shown("GetOff2"));
    }

    [Fact]
    public void DropOffWalksThePassengerToTheSpotCountsAndShowsTheFinalPointAfterTheLast()
    {
        CarParkGameRule rule = Play(2);
        Run("enter GetOn1", "wait 4", "enter GetOff1");
        // During the drop-off the camera takes its LeftSide view; once done the passenger is
        // unparented within 0.1 of the drop spot, the count reads 1/2, Camera1 returns and
        // FinalPoint waits for the last delivery.
        Assert.Equal("LeftSide", rule.followCamera.nowFollowData.name);
        Run("wait 3");
        Passager passager = Passenger(1);
        Assert.Null(passager.transform.parent);
        Assert.False(Shown("GetOff1"));
        Assert.True((passager.transform.position - rule.levelCreator.getOffAreas[0].GetComponent<ParkingGetOffArea>().passagerTargetTransform.position).magnitude < 0.1f);
        Assert.Equal("1/2", rule.uiCtrl.goodText.text);
        Assert.Equal("Camera1", rule.followCamera.nowFollowData.name);
        Assert.True(Shown("GetOn2"));
        Assert.False(Shown("FinalPoint"));
        Deliver(2);
        Assert.Equal("2/2", rule.uiCtrl.goodText.text);
        Assert.True(Shown("FinalPoint"));
    }

    [Fact]
    public void SlowParkWinsOnceTheBikeStopsWithStarsMoneyAndTheNextLevel()
    {
        CarParkGameRule rule = Play(1);
        Deliver(1);
        // Reaching FinalPoint at speed 10 does not win; stopping does, the full result follows 2 s
        // later, and winOverButton 3 s after that.
        Run("drive 10", "enter FinalPoint", "wait 1");
        Assert.False(rule.isWin);
        Assert.Contains("sound: LevelComplete", Run("drive 0", "wait 0.6"));
        Run("wait 2");
        Assert.True(Shown("win") && Shown("Star1") && Shown("Star2") && Shown("Star3"));
        Assert.Equal(3 * 100 + 265, Main.Sington().GetUserData().money);
        Assert.Equal(3, Main.Sington().GetNowLevelData(1).nowStars);
        Assert.True(Main.Sington().GetNowLevelData(2).isunlcok);
        Assert.False(Shown("winOverButton"));
        Run("wait 3");
        Assert.True(Shown("winOverButton"));
    }

    [Fact]
    public void StarsPayOnlyAboveTheBestAndAFastParkSkidsInToWin()
    {
        // The best was one star and this run at 65 s earns two, so only the one new star is paid:
        // money 100; at speed 60 the bike skids in and has not won within 1.9 s.
        Main.Sington().GetNowLevelData(1).nowStars = 1;
        CarParkGameRule rule = Play(1);
        rule.time = 65;
        Run("drive 60", "enter FinalPoint", "wait 1.9");
        Assert.False(rule.isWin);
        Assert.True(rule.userCarDriverAnimator.wheelSkid.activeSelf);
        Run("wait 2.5");
        Assert.True(Shown("Star2") && !Shown("Star3"));
        Assert.Equal(100, Main.Sington().GetUserData().money);
        Assert.Equal(2, Main.Sington().GetNowLevelData(1).nowStars);
    }

    [Fact]
    public void TheLastLevelIsWonTooAndItsNextLevelIsTheCover()
    {
        Play(5);
        Deliver(1);
        Deliver(2);
        Run("enter FinalPoint", "wait 3");
        Assert.True(Shown("win"));
        Run("wait 4", "click CarParkGameRule OnNextLevel", "wait 0.1");
        Assert.Equal("Cover", Application.loadedLevelName);
    }

    [Fact]
    public void FastPickupSkidsToTheThirdSkidPointThenClears()
    {
        CarParkGameRule rule = Play(2);
        // Entering the pickup at 100 caps speed at 40 km/h, 40 / 3.6 ≈ 11.1 m/s, and within 0.1 s
        // the bike is near Skid2, the third skid point, with the wheel skid gone 2 s later.
        Run("drive 100", "enter GetOn1");
        Assert.True(rule.userCar.GetRigid.velocity.magnitude <= 40 / 3.6f);
        Run("wait 0.1");
        Transform end = GameObject.Find("Skid2").transform;
        Assert.True((rule.userCar.transform.position - end.position).magnitude < 1.5f);
        Assert.True(rule.userCarDriverAnimator.wheelSkid.activeSelf);
        Run("wait 2");
        Assert.False(rule.userCarDriverAnimator.wheelSkid.activeSelf);
    }

    [Fact]
    public void FreeModeCountsUpPaysDropOffsAndCheckpointsRepeatsAndWarnsOnLowFuel()
    {
        // With the free-mode flag saved, level 1 starts at one of three start points and its clock
        // counts up: the 7 s of waits in a delivery add more than 6.
        PlayerPrefs.SetInt(ModeInfo.GetSington().IsFreeMode, 1);
        CarParkGameRule rule = Play(1);
        Assert.True(Shown("FreeMode"));
        Assert.Contains(new[] { "StartPoint1", "StartPoint2", "StartPoint3" }, n => (GameObject.Find(n).transform.position - rule.userCar.transform.position).magnitude < 0.01f);
        float start = rule.time;
        Deliver(1);
        Assert.True(rule.time > start + 6);
        // A drop-off pays 1000; after three the missions start over with mission 1.
        Assert.Equal(1000, Main.Sington().GetUserData().money);
        Deliver(2);
        Deliver(3);
        Assert.True(Shown("GetOn1") && Shown("Passager1"));

        // 3200 is three drop-offs at 1000 plus a 200 checkpoint, the sum the money text then
        // shows; a second OnResult prints no second ad line.
        Run("click CarParkGameRule OnFreeModeCheckPointEnter");
        Assert.Equal(3200, Main.Sington().GetUserData().money);
        Assert.True(Shown("GetCash"));
        Run("wait 1.1");
        Assert.Equal("200", rule.uiCtrl.nowMoneyText.text);
        Assert.Equal(2, Run("click CarParkGameRule OnResult", "click CarParkGameRule OnResult").Split("ad:").Length);
        Assert.True(Shown("Result"));

        Assert.DoesNotContain("LowOil", Run("wait 3.1"));
        // No low-fuel warning comes until the Oil pref is set to 4.
        PlayerPrefs.SetFloat("Oil", 4);
        Assert.Contains("sound: LowOil", Run("wait 3.1"));
    }
}
