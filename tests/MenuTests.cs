/*
 * Drives the title scene, Cover, where each new game starts, and the Garage through Run, checking
 * shown panels, saved settings and scene changes. EarnStars gives levels 1 and 2 stars totalling
 * its argument, since each level holds at most three; free mode shows as unlocked at six. Listener
 * is attached to the Garage car to record which ride notification arrived last.
 */
using UnityEngine;
using Xunit;

public class MenuTests : PlayerTest
{
    /// <summary>
    /// Example: 5 gives level 1 three stars and level 2 two, 2 gives two and none; above 6, level 2
    /// would get more than three.
    /// </summary>
    static void EarnStars(int stars)
    {
        Main.Sington().GetNowLevelData(1).nowStars = System.Math.Min(3, stars);
        Main.Sington().GetNowLevelData(2).nowStars = stars - System.Math.Min(3, stars);
    }

    [Fact]
    public void TitleShowsCoverSavedVolumesAndTheFreeModeLock()
    {
        Assert.True(Shown("Cover"));
        Assert.True(The<Cover>().sound.isOn);
        Assert.True(The<Cover>().LockFreemodeImage.activeSelf);
        Assert.False(The<Cover>().nomalFreemodeImage.activeSelf);

        // Five stars keep the lock; the sound setting survives reloading Cover, so it is stored,
        // and music stays on.
        EarnStars(5);
        Run("click Cover OnSound false", "load Cover");
        Assert.False(The<Cover>().sound.isOn);
        Assert.True(The<Cover>().music.isOn);
        Assert.True(The<Cover>().LockFreemodeImage.activeSelf);

        EarnStars(6);
        Run("click Cover OnSound true", "click Cover OnMusic false", "load Cover");
        Assert.True(The<Cover>().sound.isOn);
        Assert.False(The<Cover>().music.isOn);
        Assert.False(The<Cover>().LockFreemodeImage.activeSelf);
        Assert.True(The<Cover>().nomalFreemodeImage.activeSelf);
    }

    [Fact]
    public void CareerGoesToTheGameOnlyTheFirstTimeAndClearsFreeMode()
    {
        // The free-mode flag is set first to show that career mode clears it; only the first
        // career start goes straight to ingame, while later ones and OnPlayer go to Garage.
        PlayerPrefs.SetInt(ModeInfo.GetSington().IsFreeMode, 1);
        Run("click Cover OnProMode", "wait 0.1");
        Assert.Equal("ingame", Application.loadedLevelName);
        Assert.False(ModeInfo.GetSington().IsInFreeMode());
        Run("load Cover", "click Cover OnProMode", "wait 0.1");
        Assert.Equal("Garage", Application.loadedLevelName);
        Run("load Cover", "click Cover OnPlayer", "wait 0.1");
        Assert.Equal("Garage", Application.loadedLevelName);
    }

    [Fact]
    public void FreeModeShowsItsPanelWhileLockedAndEntersOnceUnlocked()
    {
        // While locked, free mode opens its panel on Cover instead of changing scene; once
        // unlocked it goes to Garage, and ShowCanPlayFreeMode is false after that entry.
        Run("click Cover OnFreeMode", "wait 0.1");
        Assert.True(Shown("FreeModePanel"));
        Assert.Equal("Cover", Application.loadedLevelName);
        Run("click Cover HideFreePanel");
        Assert.False(Shown("FreeModePanel"));

        EarnStars(6);
        Run("click Cover OnFreeMode", "wait 0.1");
        Assert.Equal("Garage", Application.loadedLevelName);
        Assert.True(ModeInfo.GetSington().IsInFreeMode());
        Assert.False(ModeInfo.GetSington().ShowCanPlayFreeMode());
    }

    [Fact]
    public void SettingOpensAndClosesInTurnAndCloseHidesIt()
    {
        // OnSetting toggles the panel; after OnCloseSetting the next OnSetting opens it rather
        // than closing it.
        Run("click Cover OnSetting");
        Assert.True(Shown("Setting"));
        Run("click Cover OnSetting");
        Assert.False(Shown("Setting"));
        Run("click Cover OnSetting", "click Cover OnCloseSetting");
        Assert.False(Shown("Setting"));
        Run("click Cover OnSetting");
        Assert.True(Shown("Setting"));
    }

    [Fact]
    public void HelpOpensAfterTheTwoSecondChangeAndGoesBack()
    {
        // At 1.8 s the scene is still Cover and by 2.1 s Help is shown; going back takes the same
        // change.
        Run("click Cover OnHelp", "wait 1.8");
        Assert.Equal("Cover", Application.loadedLevelName);
        Run("wait 0.3");
        Assert.True(Shown("Help"));
        Run("click HelpCtrl OnBack", "wait 2.1");
        Assert.True(Shown("Cover"));
    }

    [Fact]
    public void LockPanelCountsStarsThenShowsTheTipUntilFreeModeIsEntered()
    {
        // Two stars read as 2 of the 6 needed; with six, Start hides the lock icon and shows the
        // tip, which stops once HaveEnteredFreeMode is saved as 1.
        EarnStars(2);
        Run("click Cover OnFreeMode");
        Assert.Equal("6", The<FreeModeLockInfo>().destStarNumber[0].text);
        Assert.Equal("2", The<FreeModeLockInfo>().nowStarNumber[0].text);
        Assert.Equal("2/6", The<FreeModeLockInfo>().nowAndDestStarNumber[0].text);
        Assert.True(Shown("LockIcon"));

        EarnStars(6);
        Run("click FreeModeLockInfo Start");
        Assert.False(Shown("LockIcon"));
        Assert.True(Shown("FreeModeTip"));
        PlayerPrefs.SetInt(ModeInfo.GetSington().HaveEnteredFreeMode, 1);
        Run("click FreeModeLockInfo Start");
        Assert.False(Shown("FreeModeTip"));
    }

    [Fact]
    public void CoinsCountToNewMoneyInRealTimeEvenWhilePausedAndOpenTheShop()
    {
        Main.Sington().GetUserData().money = 100;
        Run("load Garage");
        Assert.Equal("100", The<Coins>().text.text);
        // With timeScale 0 the counter still moves, so it runs on real time: unchanged at 0.3 s,
        // moving by 0.7 s and at 300 by 1.2 s.
        Time.timeScale = 0;
        Main.Sington().GetUserData().money = 300;
        Run("wait 0.3");
        Assert.Equal("100", The<Coins>().text.text);
        Run("wait 0.4");
        Assert.NotEqual("100", The<Coins>().text.text);
        Run("wait 0.5");
        Assert.Equal("300", The<Coins>().text.text);
        Run("click Coins OnShop");
        Assert.True(Shown("Shop"));
    }

    [Fact]
    public void RideKeysFadeTheCarInAndOutAndTheTriggerTracksPeople()
    {
        Run("load Garage");
        GameObject car = GameObject.Find("Car");
        car.AddComponent<Listener>();
        // V prints the ride sound and the car becomes usable between 0.9 and 1.1 s, by when
        // RideCar has been posted; C makes it unusable within 1.1 s and posts UnRideCar.
        string said = Run("key V", "wait 0.9");
        Assert.Contains("sound: Ride", said);
        Assert.False(car.GetComponent<VehicleController>().isCanUse);
        Run("wait 0.2");
        Assert.True(car.GetComponent<VehicleController>().isCanUse);
        Assert.Equal("RideCar", car.GetComponent<Listener>().heard);
        Run("key C", "wait 1.1");
        Assert.False(car.GetComponent<VehicleController>().isCanUse);
        Assert.Equal("UnRideCar", car.GetComponent<Listener>().heard);

        // Entering the car's trigger sets havePeople, and entering Coins clears it.
        Run("enter Car");
        Assert.True(car.GetComponent<GoUpTriger>().havePeople);
        Run("enter Coins");
        Assert.False(car.GetComponent<GoUpTriger>().havePeople);
    }

    class Listener : MonoBehaviour
    {
        public string heard;

        /// <summary>
        /// Each name registered here matches a method below taking a Notification; either one
        /// records the name it receives.
        /// </summary>
        void Awake()
        {
            NotificationCenter.DefaultCenter.AddObserver(this, "RideCar");
            NotificationCenter.DefaultCenter.AddObserver(this, "UnRideCar");
        }

        void RideCar(NotificationCenter.Notification note) { heard = note.name; }
        void UnRideCar(NotificationCenter.Notification note) { heard = note.name; }
    }
}
