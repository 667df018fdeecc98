/*
 * Runs one motorbike level: it loads the level prefab and the chosen bike, counts the timer, moves
 * passengers on and off the bike when parking areas post notifications, switches follow-camera
 * views, and ends the round with a fail or win screen. Start registers this object for named
 * notifications, and each handler has the same name as the string it is registered under. The
 * flags isFail, isGameOver and isWin stop the timer and repeated end sequences once the round is
 * decided. TimeManager.scale is set to 0 when the fail, win or pause panel opens, and the menu
 * actions set it back to 1. Free mode skips the countdown, uses a fixed free-mode prefab and
 * checks oil every three seconds.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using ElviLio.MotorkBuslib;
using DarkTonic.MasterAudioHelper;

public class CarParkGameRule : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; a second instance in the scene would overwrite it.
    /// </summary>
    public static CarParkGameRule instanse = null;
    public SmoothFollow followCamera;
    public FollowCameraRotation followCameraRotation;
    public MotorDriverFirstView motorDriverFirstView;
    public Transform targetStartPoint;
    public GameObject player;
    public RMCRealisticMotorcycleController userCar;
    public MotorDriverAnimator userCarDriverAnimator;
    public LevelCreator levelCreator;
    public bool inSkipState;
    public GameObject currentMisiion;
    public GameObject freeModeTip;
    /// <summary>
    /// Wraps nowGoods, so the delivered-passenger counter and the goods count used by GoodChange
    /// and the win payout are one field.
    /// </summary>
    public int currentPassagerGetOff
    {
        get { return this.nowGoods; }
        set { this.nowGoods = value; }
    }
    /// <summary>
    /// Read from user data on every access, so incrementing nowlevel in OnNextLevel changes it at
    /// once.
    /// </summary>
    public int level
    {
        get { return Main.Sington().GetUserData().nowlevel; }
    }
    public GameObject finalPoint
    {
        get { return this.levelCreator.finalPoint; }
    }
    public string[] cameraList;
    public CarParkUICtrl uiCtrl;
    public int nowCameraIndex;
    public bool loadExcelData = false;
    public bool isFail = false;
    public bool EditorLevel = false;
    /// <summary>
    /// Used in km/h: ShowSkidMotor divides by 3.6, so 40 becomes about 11.1 m/s.
    /// </summary>
    public float maxSpeedGetInDoor = 40.0f;
    public float maxSpeedSkidInDoor = 40;
    public string crashInfo="Your motorcycle crashed!";
    int nowGoods;
    public bool checkShowWin;

    public ParkingGetOnArea currentGetOnArea;
    public ParkingGetOffArea currentGetOffArea;
    /// <summary>
    /// Paid per delivered passenger in ShowWinUI: 3 passengers give 3 × 265 = 795.
    /// </summary>
    private int passagerGetOffAward = 265;
    public bool isWin;
    /// <summary>
    /// Seconds left in a normal level, overwritten in Start from level data; in free mode and
    /// editor levels Update counts it up instead.
    /// </summary>
    public float time = 100;
  
   public string TestCar;
    public bool isInFreeMode;
    public GameObject freeModeLevel;


    /// <summary>
    /// Star thresholds in seconds left, read from level data; ShowWinUI gives one star for each
    /// threshold the remaining time still exceeds.
    /// </summary>
    private float startime1;
    private float startime2;
    private float startime3;
    public float hp = 3;

    float totalTime;
    /// <summary>
    /// Velocity magnitude below which a pending checkShowWin triggers the cheer and win sequence.
    /// </summary>
    public float stopSpeedOffset = 0.1f;
    public int TestLevel = -1;
    /// <summary>
    /// Runs before Start, so isInFreeMode is already set when Start branches on it.
    /// </summary>
    void Awake()
    {
        instanse = this;
        if (ModeInfo.GetSington().IsInFreeMode())
        {
            isInFreeMode = true;
            StartCoroutine(checkLowOil());
        }
    }


    // Use this for initialization
    void Start()
    {
        Resources.UnloadUnusedAssets();
        SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
        if (isInFreeMode)
        {
            initFreeMode();
        }
        followCameraRotation = followCamera.gameObject.GetComponent<FollowCameraRotation>();

        // Runs before the bike is spawned, so userCar may still be unset; CheckCameraState touches
        // the bike only when userCar is set or the view is FirstView with a first-view component.
        // True snaps the camera at once.
        SetCameraByName(cameraList[nowCameraIndex], true);



        // Each string is also the name of a handler method on this class.
        NotificationCenter.DefaultCenter.AddObserver(this, "ParkComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "BusPeopleGoInOver");
        NotificationCenter.DefaultCenter.AddObserver(this, "MissionComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "OutSide");
        NotificationCenter.DefaultCenter.AddObserver(this, "LevelParkingAreaMade");

        NotificationCenter.DefaultCenter.AddObserver(this, "MotorBikeBeginGetOn");
        NotificationCenter.DefaultCenter.AddObserver(this, "MotorBikeEndGetOn");
        NotificationCenter.DefaultCenter.AddObserver(this, "MotorBikeBeginGetOff");
        NotificationCenter.DefaultCenter.AddObserver(this, "MotorBikeEndGetOff");

        NotificationCenter.DefaultCenter.AddObserver(this, "MotorBikeGetInAreaPark");
        NotificationCenter.DefaultCenter.AddObserver(this, "MotorBikeGetOffAreaPark");

        NotificationCenter.DefaultCenter.AddObserver(this, "SetRotationCamera");
        NotificationCenter.DefaultCenter.AddObserver(this, "SetNormalCamera");

        NotificationCenter.DefaultCenter.AddObserver(this, "MotorBikeFlashBlack");

        NotificationCenter.DefaultCenter.AddObserver(this, "MotorSkid");
        NotificationCenter.DefaultCenter.AddObserver(this, "SetPassagerDirection");
        NotificationCenter.DefaultCenter.AddObserver(this, "MotorCompleteLevelSkid");
        Invoke("PlayMusic", 0.1f);
        // With EditorLevel set, levelCreator must already be assigned, and time starts at 1 and
        // counts up.
        if (!EditorLevel)
        {
            if (isInFreeMode)
            {
                freeModeLevel =(GameObject) Instantiate(Resources.Load("Level/FreeMode"));
                levelCreator = freeModeLevel.GetComponent<LevelCreator>();
            }
            else
            {
                // Level prefab path is built from the level number: nowlevel 3 loads
                // "Level/Level3". totalTime keeps the starting amount.
                levelCreator = ((GameObject)Instantiate(Resources.Load("Level/Level" + Main.Sington().GetUserData().nowlevel))).GetComponent<LevelCreator>();
                this.time = Main.Sington().GetNowLevelData(level).Time;
                this.totalTime = this.time;
            }
        }
        else {
            this.time = 1;
        }
        if (!isInFreeMode)
        {
            // The creator's end-of-get-on and end-of-get-off calls, made later after each
            // passenger, run here once with no area before play starts.
            levelCreator.MotorBikeEndGetOn(null);
            levelCreator.MotorBikeEndGetOff();
            if (levelCreator.finalPoint != null && level != 1)
            {
                // The finish point stays hidden (except on level 1) until MotorBikeEndGetOff shows
                // it once every passenger is delivered.
                levelCreator.finalPoint.SetActive(false);
            }
        }
        // Bike prefab path comes from the selected vehicle: "Bus/" + nowcar.
        GameObject carInstance = (GameObject)Instantiate(Resources.Load("Bus/" + Main.Sington().GetUserData().nowcar));

        // The prefab may be stored inactive, so the instance is activated before its components
        // are used.
        if (!carInstance.activeSelf)
        {
            carInstance.SetActive(true);
        }
        if (!isInFreeMode)
        {
            if (levelCreator.startPoint != null)
            {
                carInstance.transform.position = levelCreator.startPoint.transform.position;
                carInstance.transform.rotation = levelCreator.startPoint.transform.rotation;
            }
        }
        else {
            // Free mode takes its spawn pose from the FreeModeRandomPoint component on the
            // free-mode level.
            FreeModeRandomPoint randomPoint = freeModeLevel.GetComponent<FreeModeRandomPoint>();
            carInstance.transform.position = randomPoint.startPoint.transform.position;
            carInstance.transform.rotation = randomPoint.startPoint.transform.rotation;
        }
        userCar = carInstance.GetComponent<RMCRealisticMotorcycleController>();
        userCarDriverAnimator = carInstance.GetComponent<MotorDriverAnimator>();
        motorDriverFirstView = carInstance.GetComponentInChildren<MotorDriverFirstView>();

        // The camera follows the bike's "CameraTarget" child rather than its root.
        followCamera.target = carInstance.transform.FindChild("CameraTarget");
      if(!isInFreeMode)
        { 
            levelCreator.startPoint.SetActive(false);
        } 

        if (!isInFreeMode)
        {
             
            // Counter shows delivered over total, e.g. "0/3" at the start.
            uiCtrl.FreashGoodData(currentPassagerGetOff + "/" + levelCreator.missionCount.ToString());
            this.startime1 = Main.Sington().GetNowLevelData(level).g1st;
            this.startime2 = Main.Sington().GetNowLevelData(level).g2st;
            this.startime3 = Main.Sington().GetNowLevelData(level).g3st;
            StartCoroutine(StarTimeCalculate());
        }
        SetHideSkipButton();   
    }
    /// <summary>
    /// Walks the thresholds from highest to lowest as time counts down: each loop yields one frame
    /// until time reaches the threshold, then plays that star's tween and shows the next threshold.
    /// With 100 s and thresholds 90/60/30, Star3 plays at 90 and the display moves to 60, Star2
    /// plays at 60, and Star1 plays at 30. If time never falls, it stays in the first loop.
    /// </summary>
    IEnumerator StarTimeCalculate()
    {
        this.startime1 = Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).g1st;
        this.startime2 = Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).g2st;
        this.startime3 = Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).g3st;
        uiCtrl.FreashStarTime(this.startime3);
        while (this.time > this.startime3)
        {
            yield return null;
        }
        UITween.ShowTween("Star3");
        uiCtrl.FreashStarTime(this.startime2);
        while (this.time > this.startime2)
        {
            yield return null;
        }
        UITween.ShowTween("Star2");
        uiCtrl.FreashStarTime(this.startime1);
        while (this.time > this.startime1)
        {
            yield return null;
        }
        UITween.ShowTween("Star1");
        uiCtrl.FreashStarTime(this.startime1);
    }

    public bool reduseTime = true;
    /// <summary>
    /// Clearing reduseTime sends Update to the branch that counts time upward.
    /// </summary>
    public void initFreeMode()
    {
      reduseTime = false;
    }

    /// <summary>
    /// currentMisiion must be set; reverseCarCamera returns the camera to the bike.
    /// </summary>
    public void changeMissionAnimaionCamera()
    {
        userCar.GetComponent<PartyBus>().SetFirstState(false);
        this.followCamera.target = currentMisiion.transform;
        this.followCamera.ChangeCameraByName("AnimationCamera", true);
    }
    public void reverseCarCamera()
    {
        this.followCamera.target = userCar.gameObject.transform;
        SetCameraByName(cameraList[nowCameraIndex]);
    }

    public void SetStartPoint(NotificationCenter.Notification note)
    {
        this.targetStartPoint = ((StartPoint)note.sender).transform;
    }
    public void SetRotationCamera(NotificationCenter.Notification note)
    {
        SetCameraByName("RotationCamera");
    }
    public void SetNormalCamera(NotificationCenter.Notification note)
    {
        SetCameraByName(cameraList[nowCameraIndex]);
    }

    /// <summary>
    /// Set Current Camera View By Name
    /// </summary>
    /// <param name="targetname"></param>
    private void SetCameraByName(string targetname, bool setPositionRightNow = false)
    {
        // CheckCameraState may replace the target set here when the view is FirstView.
        followCamera.ChangeCameraByName(targetname, true);
        CheckCameraState(targetname);
        if (setPositionRightNow)
        {
            this.followCamera.UpdateCamera(true);
        }
    }
    public void ShowTip1()
    {
        if (Main.Sington().GetUserData().nowlevel == 2)
        {
            Instantiate(Resources.Load("Tip1"));
        }
    }
    public void ShowTip1Two()
    {
        if (Main.Sington().GetUserData().nowlevel == 2)
        {
            Instantiate(Resources.Load("Tip1-2"));
        }
    }
    /// <summary>
    /// Each free-mode checkpoint pays 200 through AddCash.
    /// </summary>
    public void OnFreeModeCheckPointEnter()
    {   
       
            AddCash(200);
      
    }
    public void ShowTip2()
    {
    }
    public void ShowTip3()
    {
        if (Main.Sington().GetUserData().nowlevel == 4)
        {
            Instantiate(Resources.Load("Tip3"));
        }
    }
    private void PlayMusic()
    {
        MasterAudio.StartPlaylist("InGame");
    }

    private void Update()
    {
        if (isGameOver)
        {
            return;
        }
        if (!EditorLevel & reduseTime)
        {

            // The countdown pauses while the bike reports controlByOther and stops at zero.
            if (!userCar.controlByOther && time > 0)
            {
                time -= Time.deltaTime;

            }
        }
       else {
            // Reached in editor levels and in free mode, where the timer counts up.
            time += Time.deltaTime;
        }
        // isFail makes the time-out fire once; the fail panel opens 1 s later.
        if (time <= 0 & !isFail)
        {
            isFail = true;
            uiCtrl.ShowInfo("Time Out!");
            isGameOver = true;
            DOVirtual.DelayedCall(1, ShowFail);
            MasterAudio.PlaySound("TimeOut");
        }
        // Once the bike slows below stopSpeedOffset, the flag is cleared so the cheer is scheduled
        // only once, 0.5 s later.
        if (checkShowWin)
        {
            if (userCar.GetRigid.velocity.magnitude < stopSpeedOffset)
            {
                checkShowWin = false;
                DOVirtual.DelayedCall(0.5f, () => { ShowCheerGesture(); });

            }
        }
    }

    void ShowAD()
    {
        if (level == 1)
        {
             SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
        }
        else
        {
            SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
        }
    }
    /// <summary>
    /// Sets game time scale to 0 behind the fail panel; OnMenu, OnReset and the other menu actions
    /// restore it to 1.
    /// </summary>
    void ShowFail()
    {
        ShowAD();
        TimeManager.scale = 0;
        uiCtrl.OpenFail();
    }

    private void ParkComplete(NotificationCenter.Notification note)
    {
        followCamera.ChangeCameraByName("Camera2", true);
        userCar.canControl = false;
    }


    /// <summary>
    /// Crash sequence: death camera and loss of control. The first time only, it schedules the
    /// explosion at 1 s and the crash message at 2.5 s and leaves first-person view. Time is slowed
    /// to 0.5, and the centre of mass is raised to 5 units above the bike's origin so it topples
    /// more easily.
    /// </summary>
    private void OutSide(NotificationCenter.Notification note)
  {
        Debug.Log("Out Side "+Time.time);
        followCamera.ChangeCameraByName("Dead", true);
        userCar.canControl = false;
        if (!isFail)
        {
            Invoke("ShowOutSideOver", 2.5f);
            Invoke("ShowExplosion", 1f);
            if (this.motorDriverFirstView.enabled||this.followCamera.nowFollowData.name== "FirstView")
            {
                ChangeCameraViewWithCarControl();
            }
        }

        TimeManager.scale =0.5f;
        this.userCar.GetComponent<Rigidbody>().centerOfMass = new Vector3( 0,5F,0);
        isFail = true;
    }
    /// <summary>
    /// Same crash sequence as the notification handler, for direct calls with no notification.
    /// </summary>
    public void OutSide()
    {
        Debug.Log("Out Side " + Time.time);
        followCamera.ChangeCameraByName("Dead", true);
        userCar.canControl = false;
        if (!isFail)
        {
            Invoke("ShowOutSideOver", 2.5f);
            Invoke("ShowExplosion", 1f);
            if (this.motorDriverFirstView.enabled || this.followCamera.nowFollowData.name == "FirstView")
            {
                ChangeCameraViewWithCarControl();
            }
        }

        TimeManager.scale = 0.5f;
        this.userCar.GetComponent<Rigidbody>().centerOfMass = new Vector3(0, 5F, 0);
        isFail = true;
    }
    void SetPassagerDirection(NotificationCenter.Notification note)
    {
        if (userCar != null)
        {
            // The sender must be a PassagerSoundEffectTrigger; the cast throws otherwise.
            PassagerSoundEffectTrigger passager = (PassagerSoundEffectTrigger)note.sender;
            passager.SetFaceToMotorDriver(this.userCarDriverAnimator);
        }
    }
    /// <summary>
    /// Freezes and hides the bike, clears the camera target, and spawns the explosion at the bike's
    /// last pose.
    /// </summary>
    void ShowExplosion()
    {
        userCar.GetRigid.isKinematic=true;
        userCar.gameObject.SetActive(false);
        followCamera.target = null;
        
        Instantiate(Resources.Load("fireExplosionBase"), userCar.gameObject .transform.position, userCar.gameObject.transform.rotation);
        
        MasterAudio.PlaySound("explosion");
    }
    #region UIEvent

    /// <summary>
    /// The sender must be a GoodTriger; when its total reaches 0 the loss is checked again 1 s
    /// later.
    /// </summary>
    private void GoodChange(NotificationCenter.Notification note)
    {
        nowGoods = ((GoodTriger)note.sender).totleGoods;
        uiCtrl.FreashGoodData(((GoodTriger)note.sender).totleGoods + "/" + ((GoodTriger)note.sender).goods.Length);

        if (nowGoods == 0 & !isFail)
        {
            Invoke("ShowGoodLoseOver", 1f);
        }
    }
    private void ShowGoodLoseOver()
    {
        // Checked again so goods regained within that second cancel the fail.
        if (nowGoods == 0)
        {
            isFail = true;
            isGameOver = true;
            uiCtrl.ShowInfo("All the goods lost!"); DOVirtual.DelayedCall(2, ShowFail);
            MasterAudio.PlaySound("TimeOut");
        }
    }
    /// <summary>
    /// Called 2.5 s after a crash; isGameOver stops further timer updates.
    /// </summary>
    void ShowOutSideOver()
    {
        TimeManager.scale = 0.5f;
        uiCtrl.ShowInfo(crashInfo); isGameOver = true;
        DOVirtual.DelayedCall(2, ShowFail);
        MasterAudio.PlaySound("TimeOut");
    }


    private void LevelParkingAreaMade(NotificationCenter.Notification note)
    {
    }

    private void BusPeopleGoInOver(NotificationCenter.Notification note)
    {
        userCar.canControl = true;
        followCamera.ChangeCameraByName(cameraList[nowCameraIndex],true);
    }
    #endregion
    public void SetShowSkipButton()
    {
        this.uiCtrl.SetSkipButtonState(true);
    }

    public void SetHideSkipButton()
    {
        this.uiCtrl.SetSkipButtonState(false);
    }
    /// <summary>
    /// inSkipState is read later by SetToWalkOnTargetPosition, MotorBikeEndGetOff and
    /// SetToWalkOffTargetPosition; a current passenger must exist.
    /// </summary>
    public void SkipThePasagerWalkAnimator()
    {
        inSkipState = true;
        if (userCarDriverAnimator.currentPassager.isGettingOn)
        {
            userCarDriverAnimator.currentPassager.SkipWalkOn();
        }
        else if (userCarDriverAnimator.currentPassager.isGettingOff)
        {
            userCarDriverAnimator.currentPassager.SkipWalkOff();
        }
    }
    #region GetOnGetOff&skipProcession

    private void MotorBikeBeginGetOn(NotificationCenter.Notification note)
    {
        // Spline updates are on only while a passenger is boarding and are switched off again in
        // MotorBikeEndGetOn.
        userCar.GetComponent<CarMachineCtrl>().SetSplineUpdate(true );
       
        DOVirtual.DelayedCall(0.5f, () => { SetShowSkipButton(); });

    }
    /// <summary>
    /// The fade starts at once, and seating the passenger plus the skip snap run 0.5 s later. The
    /// passenger is unparented now and parented to the seat by SetPassagerSeatState(true) at that
    /// point.
    /// </summary>
    private void MotorBikeEndGetOn(NotificationCenter.Notification note)
    {
        MotorBikeFlashBlack(null);
        DOVirtual.DelayedCall(0.5f, () => { SetPassagerSeatState(true); });
        DOVirtual.DelayedCall(0.5f, () => { SetToWalkOnTargetPosition(); });
        SetHideSkipButton();
        SetUserControlState( true);
        userCarDriverAnimator.currentPassager.transform.SetParent(null);
        levelCreator.MotorBikeEndGetOn(this.currentGetOnArea);
        reverseCarCamera();
        if (Main.Sington().GetUserData().nowlevel == 1)
        {
            DOVirtual.DelayedCall(1, ()=> { ShowTip1Two(); });
        }
        userCar.GetComponent<CarMachineCtrl>().SetSplineUpdate(false);
    }
    /// <summary>
    /// Acts only after a skip, and clears the skip state so the next passenger starts fresh.
    /// </summary>
    void SetToWalkOnTargetPosition()
    {
        if (inSkipState)
        {
            userCarDriverAnimator.currentPassager.SetToWalkOnTargetPosition();
            inSkipState = false;
        }
    }

    /// <summary>
    /// The passenger leaves the seat at 0.5 s, and the skip button appears at 1 s.
    /// </summary>
    private void MotorBikeBeginGetOff(NotificationCenter.Notification note)
    {
        userCar.GetComponent<CarMachineCtrl>().SetSplineUpdate(true);
        MotorBikeFlashBlack(null);
        DOVirtual.DelayedCall(1f, () => { SetShowSkipButton(); });
        DOVirtual.DelayedCall(0.5f, () => { SetPassagerSeatState(false); });

    }
    private void MotorBikeEndGetOff(NotificationCenter.Notification note)
    {
        // After a skip, the passenger is snapped to the drop point under a fade 0.5 s later.
        if (inSkipState)
        {
            MotorBikeFlashBlack(null);
            DOVirtual.DelayedCall(0.5f, SetToWalkOffTargetPosition);
        }
        SetHideSkipButton();
        SetUserControlState( true);
        levelCreator.MotorBikeEndGetOff();
        // Counts the delivery; with missionCount 3, the third drop makes this 3 and meets the
        // check below.
        currentPassagerGetOff++;
        uiCtrl.FreashGoodData(currentPassagerGetOff + "/" + levelCreator.missionCount.ToString());
        SetCameraByName(cameraList[nowCameraIndex]);
        // With a skip pending, the passenger reference is kept until SetToWalkOffTargetPosition
        // clears it.
        if (!inSkipState)
        {
            userCarDriverAnimator.currentPassager = null;
        }
        // On the last delivery, the finish point is shown, or the mission completes at once if the
        // level has none.
        if (currentPassagerGetOff == levelCreator.missionCount)
        {
            if (levelCreator.finalPoint != null)
            {
                levelCreator.finalPoint.gameObject.SetActive(true);
                levelCreator.finalPoint.transform.localScale = Vector3.one;
            }
            else
            {
                MissionComplete(null);
            }
        }
        if (Main.Sington().GetUserData().nowlevel == 2)
        {
            DOVirtual.DelayedCall(1, () => { ShowTip2(); });
        }
        userCar.GetComponent<CarMachineCtrl>().SetSplineUpdate(false);
    }
    public void SetToWalkOffTargetPosition()
    {
        if (inSkipState)
        {
            userCarDriverAnimator.currentPassager.SetToWalkOffTargetPosition();
            userCarDriverAnimator.currentPassager = null;
            inSkipState = false;
        }
    }

    private void MotorBikeGetInAreaPark(NotificationCenter.Notification note)
    {
        SetUserControlState( false);
        MasterAudio.PlaySound("whistling");
        // The sender must be a ParkingGetOnArea; boarding starts 1 s after the whistle.
        currentGetOnArea = (ParkingGetOnArea)note.sender;

        DOVirtual.DelayedCall(1, () => { GetOnMotorWithDelay(currentGetOnArea); });
    }
    private void GetOnMotorWithDelay(ParkingGetOnArea getOnArea)
    {
        userCarDriverAnimator.currentPassager = getOnArea.currentPasssager;
        // Picks the boarding side from the area's target point in the bike's local space: a
        // negative x (left of the bike) uses path 0, anything else path 1.
        if (userCarDriverAnimator.transform.InverseTransformPoint(getOnArea.passagerTargetTransform.position).x < 0)
        {
          
            userCarDriverAnimator.currentPassager.BeginGetOn(
               userCarDriverAnimator.passagerGetOnPath[0], null, 0f);
        }
        else
        {
            userCarDriverAnimator.currentPassager.BeginGetOn(
                userCarDriverAnimator.passagerGetOnPath[1], null, 0f);
        }
        userCarDriverAnimator.currentPassager.getOnParkingArea = getOnArea.gameObject;
    }
    void SetUserControlState(bool controlFlag)
    {
        userCar.canControl=controlFlag;
    }
    private void MotorBikeGetOffAreaPark(NotificationCenter.Notification note)
    {
        SetUserControlState( false);
        currentGetOffArea = (ParkingGetOffArea)note.sender;
        // Same side test as boarding: a negative x uses path 0 with the "RightSide" camera,
        // otherwise path 1 with "LeftSide".
        if (userCarDriverAnimator.transform.InverseTransformPoint(
            currentGetOffArea.passagerTargetTransform.position).x < 0)
        {

            userCarDriverAnimator.currentPassager.BeginGetOff(
                userCarDriverAnimator.passagerGetOffPath[0],
                currentGetOffArea.passagerTargetTransform, 0.5f);
            SetCameraByName("RightSide");
        }
        else
        {

            userCarDriverAnimator.currentPassager.BeginGetOff(
                userCarDriverAnimator.passagerGetOffPath[1],
                currentGetOffArea.passagerTargetTransform, 0.5f);
            SetCameraByName("LeftSide");
        }
        userCarDriverAnimator.currentPassager.getOnParkingArea = currentGetOffArea.gameObject;
        // The bike is stopped and its position frozen for 0.2 s, then released.
        userCar.Speed = 0;
        userCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
        userCar.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        userCar.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
        DOVirtual.DelayedCall(0.2f,delegate {
            userCar.GetComponent<Rigidbody>().constraints =
                RigidbodyConstraints.None;
                });
        if (isInFreeMode)
        {
            // Free mode pays 1000 for each drop-off.
            DOVirtual.DelayedCall(0.5f, () => { ShowReward(1000); });
        }
    }

    /// <summary>
    /// Money is added only after the reward animation's animTime has passed.
    /// </summary>
    public void ShowReward(int reward)
    {
        cashAnimText.text = "+" + reward;

        cashAnim.PlayAnim();
        DOVirtual.DelayedCall(cashAnim.animTime, () => {
            Main.Sington().GetUserData().money += reward;
            MasterAudio.PlaySound("Buy");});
    }
    public bool isGameOver;
    public GetRewardAnim cashAnim;
    public UnityEngine.UI.Text cashAnimText;
    public int nowCash;
    public int cashNumber;
    public void SetPassagerSeatState(bool isGetOnState = true)
    {
        if (isGetOnState)
        {
            // Getting on sets IK weight 1 and snaps the passenger to the seat transform with zero
            // local offset. Getting off sets weight 0 and unparents the passenger.
            userCarDriverAnimator.SetPassagerIkControlWeight(1);
            userCarDriverAnimator.currentPassager.transform.SetParent(userCarDriverAnimator.passagerTargetTransform);

            userCarDriverAnimator.currentPassager.transform.localPosition = Vector3.zero;
            userCarDriverAnimator.currentPassager.transform.localRotation = Quaternion.identity;
        }
        else
        {
            userCarDriverAnimator.SetPassagerIkControlWeight(0);
            userCarDriverAnimator.currentPassager.transform.SetParent(null);
        }
    }

    private void MotorBikeFlashBlack(NotificationCenter.Notification note)
    {
        FadeEffect.DoFade(0.25f, gameObject, string.Empty, 0.5f);
    }
    #endregion

    #region WinEvent

    /// <summary>
    /// The 0.1 s delay defers the win effect; ShowCompleteEffect ignores repeat calls.
    /// </summary>
    void MissionComplete(NotificationCenter.Notification note)
    {
        DOVirtual.DelayedCall(0.1f, ShowCompleteEffect);
    }
    void MotorSkid(NotificationCenter.Notification note)
    {
        // Uses the third skid path under the current get-on area's "SkidPath" child, so
        // currentGetOnArea must be set. Inputs and the skid are reset after 2 s.
        Transform targetNewTransform = this.currentGetOnArea.transform.FindChild("SkidPath").GetComponent<MotorSkidPath>().paths[2].transform;
        ShowSkidMotor(targetNewTransform);
        DOVirtual.DelayedCall(2, () => { userCar.UpdateInputs(0, 0, false); userCarDriverAnimator.ToggleWheelSkidAnyway(false); });
    }

    void MotorCompleteLevelSkid(NotificationCenter.Notification note)
    {
        SetHideSkipButton();
        ParkArea parkArea = (ParkArea)note.sender;
        ShowSkidMotor(parkArea.transform);
        Invoke("ShowCheerGesture", 2);
    }
    void ShowSkidMotor(Transform targetNewTransform)
    {
        userCar.UpdateInputs(0, 0, false);
        // Caps speed at maxSpeedGetInDoor in m/s while keeping direction: at 40, a bike doing 20
        // m/s is cut to about 11.1 m/s.
        if (userCar.GetRigid.velocity.magnitude >= maxSpeedGetInDoor / 3.6f)
        {
            userCar.GetRigid.velocity = userCar.GetRigid.velocity.normalized * maxSpeedGetInDoor / 3.6f;

        }
            userCarDriverAnimator.ToggleWheelSkidAnyway(true);
        DOVirtual.DelayedCall(0.1f,()=> { DelaySkidPosition(targetNewTransform); });
    }
    void DelaySkidPosition(Transform targetNewTransform)
    {
        userCar.UpdateInputs(0, -1, true);
        userCarDriverAnimator.ToggleWheelSkidAnyway(true);
        // Teleports the bike onto the target pose. Speed is maxSpeed / 7.2, half of maxSpeed /
        // 3.6, so 120 gives about 16.7 along the target's forward.
        userCar.transform.forward = targetNewTransform.forward;
        userCar.transform.position = targetNewTransform.position;
        userCar.GetRigid.velocity = userCar.maxSpeed / 7.2f * targetNewTransform.forward;
    }
    public void ShowCheerGesture()
    {
        userCar.UpdateInputs(0, 0, false);
        userCarDriverAnimator.ToggleWheelSkidAnyway(false);
        ShowCompleteEffect();
    }

    /// <summary>
    /// isWin makes repeat calls from MissionComplete, the cheer and the level-end skid do nothing
    /// after the first.
    /// </summary>
    void ShowCompleteEffect()
    {
        if (isWin)
        {
            return;
        }
        else
        {
            isWin = true;
            isGameOver = true;
        }
        userCar.stopEngineSound();
        MasterAudio.StopAllPlaylists();
      
        
        MasterAudio.PlaySound("LevelComplete");
        DOVirtual.DelayedCall(2, ShowWinUI);
    }

    void ShowWinUI()   
    {
        ShowAD();
        TimeManager.scale = 0;
        SetRotationCamera(null);
        this.uiCtrl.OpenWin();
        UITween.SetTweenHide("winOver");
        UITween.SetTweenHide("winOverButton");
        UITween.SetTweenHide("Star1");
        UITween.SetTweenHide("Star2");
        UITween.SetTweenHide("Star3");
        int nowStarCount = 0;
        float showButtonTimeFactor = 1;
        // One star for each threshold the remaining time exceeds: thresholds 30/60/90 with 70 s
        // left give Star1 and Star2, two stars. Each star adds 0.3 s to the button delay.
        if (time > startime1)
        {
            showButtonTimeFactor += 0.3f;
            UITween.ShowTween("Star1"); 
            nowStarCount++;
            
        }
        if (time > startime2)
        {
           
            UITween.ShowTween("Star2");
            showButtonTimeFactor += 0.3f;
            nowStarCount++;
        }
        if (time > startime3)
        {
            UITween.ShowTween("Star3");
            showButtonTimeFactor += 0.3f;
            nowStarCount++;
        }
        int addStar = 0;
        int addMoney = 0;
        // Money is paid only for stars beyond the stored best: stored 1 and earned 3 give addStar
        // 2 × the level's money, and the new best is saved.
        if (nowStarCount > Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars)
        {
            addStar = (nowStarCount - Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars);
            addMoney = addStar * Main.Sington().GetNowLevelData(level).money;
            Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars = nowStarCount;
        }
        Debug.Log("nowGoods:" + nowGoods);
        Debug.Log("passagerGetOffAward" + passagerGetOffAward);
        // The last level has no next one to unlock.
        Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel+1)?.isunlcok = true;
        uiCtrl.SetWinInfo(addMoney, nowGoods * passagerGetOffAward, "x" + addStar+"    x" + Main.Sington().GetNowLevelData(level).money, "x" + nowGoods + "    x" + passagerGetOffAward);
        // Total payout is star money plus delivered passengers × passagerGetOffAward.
        Main.Sington().GetUserData().money += addMoney + nowGoods * passagerGetOffAward;
        // With three stars the factor is 1.9, so winOver shows at 1.9 s and the rating request at
        // 2.9 s, which then shows the button.
        DOVirtual.DelayedCall(showButtonTimeFactor, () => {
            UITween.ShowTween("winOver");
        });
        DOVirtual.DelayedCall(showButtonTimeFactor+1, () => {
            RatemeLevelHandler.GetInstance().CompleteLevel(level.ToString(), 
                delegate { UITween.ShowTween("winOverButton"); });
        });
        FreshTip();

        
    }
    /// <summary>
    /// Shows the free-mode tip only when ModeInfo reports free mode is playable.
    /// </summary>
    public void FreshTip()
    {
      if(ModeInfo.GetSington().ShowCanPlayFreeMode())
        {
            freeModeTip.SetActive(true);
        }
        else
        {
            freeModeTip.SetActive(false);
        }
    }

    void HitSomeThing(NotificationCenter.Notification note)
    {
    }
    #endregion

    /// <summary>
    /// Ignored while the player has no control of the bike.
    /// </summary>
    public void CameraNextChange()
    {
        if (!userCar.canControl)
        {
            return;
        }
        ChangeCameraViewWithCarControl();

    }
  /// <summary>
  /// Steps to the next camera and wraps: with three entries, index 2 goes to 3 and resets to 0. If
  /// the new view is FirstView, CheckCameraState switches it itself.
  /// </summary>
  void   ChangeCameraViewWithCarControl()
    {
        nowCameraIndex++;
        if (nowCameraIndex == cameraList.Length)
        {
            nowCameraIndex = 0;
        }
        if (!CheckCameraState(cameraList[nowCameraIndex]))
        {
            followCamera.ChangeCameraByName(cameraList[nowCameraIndex], true);


        }
    }
    /// <summary>
    /// Returns true when it has switched to first-person itself, retargeting the camera to the
    /// bike's first camera. Otherwise it points the camera back at the bike and returns false so
    /// the caller changes the view.
    /// </summary>
    private bool CheckCameraState(string CameraName)
    {
        if (CameraName== "FirstView" &&  motorDriverFirstView != null)
        {
            userCar.GetComponent<PartyBus>().SetFirstState(true);
            followCamera.target = userCar.GetComponent<PartyBus>().FirstCamera.transform;
            userCar.GetComponent<OverrideLanvozaCamera>().OverrideTargetData(followCamera);
            // Uses the current list entry, not CameraName; the two match when the call comes
            // through ChangeCameraViewWithCarControl.
            followCamera.ChangeCameraByName(cameraList[nowCameraIndex],false);
            return true;
        }
        else
        {
            if (userCar)
            {
                userCar.GetComponent<PartyBus>().SetFirstState(false);
                followCamera.target = userCar.transform;
            }
        }
        return false;

    }


  
    /// <summary>
    /// Moves the rotation camera under the first-view transform or back to its normal parent, with
    /// local position and rotation reset. Returns true only when first view was turned on.
    /// </summary>
    private bool ToggleFirstView(bool isFirstView)
    {
        if (isFirstView && motorDriverFirstView != null)
        {
            motorDriverFirstView.FreshRotation();
            this.followCameraRotation.targetCamera.transform.parent = this.motorDriverFirstView.currentTransform;
            this.followCameraRotation.targetCamera.transform.localPosition = Vector3.zero;
            this.followCameraRotation.targetCamera.transform.localRotation = Quaternion.identity;
            this.motorDriverFirstView.enabled = isFirstView;
            return true;
        }
        else {
            this.followCameraRotation.targetCamera.transform.parent = this.followCameraRotation.normalTargetCameraParent;
            this.followCameraRotation.targetCamera.transform.localPosition = Vector3.zero;
            this.followCameraRotation.targetCamera.transform.localRotation = Quaternion.identity;
            if (motorDriverFirstView != null)
            {
                this.motorDriverFirstView.enabled = isFirstView;
            }
         return false;
        }
    }
    public void ShowPause()
    {
        // Pausing is refused after the win or while the bike is not controllable.
        if (!userCar.canControl|| isWin)
        {
            return;
        }

        SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
        TimeManager.scale = 0;
        uiCtrl.OpenPause();
    }
    public void HidePause()
    {
        
        TimeManager.scale = 1;
        uiCtrl.ClosePause();
    }
    public void OnMenu()
    {
        TimeManager.scale = 1;
       
        Loading.LoadScene("Cover", "Loading");
        
    }
    public void OnLevelSelect()
    {
        TimeManager.scale = 1;
       
        Loading.LoadScene("Garage", "Loading");
    }

    public void OnReset()
    {
        TimeManager.scale = 1;
        
        // Reloads the current scene through the loading scene.
        Loading.LoadScene(Application.loadedLevelName, "Loading");
    }

    public void OnNextLevel()
    {
        TimeManager.scale = 1;

        // With no next level, returns to the cover. If the next level is in another scene, it goes
        // to the garage without advancing. Otherwise nowlevel is incremented first.
        if (Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1) == null)
        {
            Loading.LoadScene("Cover", "Loading");
            return;
        }
        if (Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1).belongscene != Main.Sington().GetUserData().nowScene)
        {
            Loading.LoadScene("Garage", "Loading");
        }
        else
        {
            Main.Sington().GetUserData().nowlevel++;
            Loading.LoadScene("Garage", "Loading");
        }
    }
    /// <summary>
    /// Money is saved at once, while the on-screen nowCash is updated only when the UI's cash
    /// animation calls back. cashNumber counts pickups for the result panel.
    /// </summary>
    public void AddCash(int _addCash)
    {
        cashNumber++;
        Main.Sington().GetUserData().money += _addCash;
        uiCtrl.ShowGetCash(_addCash, delegate
        {
            nowCash += _addCash;
            uiCtrl.FreshMoney(nowCash);
            MasterAudio.PlaySound("GetReward");
        });
    }
    public int cashRate = 200;
    private int scoreRate = 1;
    public void OnResult()
    {

        ShowResultPanel();
    }

    private bool showOnce = true;
    /// <summary>
    /// showOnce limits the panel to one opening. Earnings are cashNumber × cashRate: 4 pickups give
    /// 800.
    /// </summary>
    public void ShowResultPanel()
    {
        if (!showOnce)
        {
            return;
        }
        else
        {
            showOnce = false;
        }
        SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
        uiCtrl.ShowResult("x" + cashNumber.ToString(), "x" + cashRate.ToString(), this.nowCash, (cashNumber * cashRate).ToString());
    }

    public int scaleSkidForce = 3;

    /// <summary>
    /// Started in Awake only in free mode; checks every 3 s until the object is destroyed.
    /// </summary>
    public IEnumerator checkLowOil()
    {
        while(true)
        {
            
            yield return new WaitForSeconds(3);
            CheckLowOil();
        }
    }
    /// <summary>
    /// Below 5 by OilPesent, every check plays the warning sound and vibrates.
    /// </summary>
    [ContextMenu("CheckLowOil")]
    public void CheckLowOil()
    {
       
        if (OilAdder.GetSington().OilPesent()<5)
        {
            Debug.Log("CheckLowOil");
            MasterAudio.PlaySound("LowOil");
            Handheld.Vibrate();
        }
    }








}
