// The Player's in-game scene, and the prefabs the game loads from Resources: the bike and the levels.
using UnityEngine;
using UnityEngine.UI;
using ElviLio.MotorkBuslib;

public static partial class Player
{
    /// <summary>
    /// Registers builders with the engine by name: the in-game scene, the bike prefab under the
    /// current car's name, one level prefab per row of the level table, and free mode.
    /// </summary>
    static void RegisterIngame()
    {
        Engine.Scenes["ingame"] = BuildIngame;
        // The key reads nowcar once, at registration, so a car chosen later is only registered
        // when this runs again.
        Engine.Prefabs["Bus/" + global::Main.Sington().GetUserData().nowcar] = BuildBike;
        // Counts up until the level table returns null; with three data rows this registers Level1
        // to Level3.
        for (int level = 1; global::Main.Sington().GetNowLevelData(level) != null; level++)
        {
            // name is declared inside the loop so each lambda captures its own copy. Capturing
            // level would make every prefab build the last name.
            string name = "Level" + level;
            // Level1 gets one mission and every later level gets two.
            int missions = level == 1 ? 1 : 2;
            Engine.Prefabs["Level/" + name] = () => BuildLevel(name, missions, false);
        }
        // Free mode builds three pickup and drop-off pairs but is marked free, so LevelCreator
        // gets missionCount 0 and starts the missions over.
        Engine.Prefabs["Level/FreeMode"] = () => BuildLevel("FreeMode", 3, true);
    }

    static void BuildIngame()
    {
        // Views are matched by name in ChangeCameraByName; e.g. Camera1 sits 3 up and 6 behind in
        // the target's own axes.
        SmoothFollow follow = Add<SmoothFollow>("Camera");
        follow.views = new[] { View("Camera1", 0, 3, -6), View("Camera2", 0, 6, -12), View("FirstView", 0, 1.6f, 0), View("Dead", 0, 10, -10), View("AnimationCamera", 4, 2, 4), View("RotationCamera", 6, 3, 0), View("RightSide", 3, 1.5f, 0), View("LeftSide", -3, 1.5f, 0) };
        FollowCameraRotation rotation = follow.gameObject.AddComponent<FollowCameraRotation>();
        // Lens is a child of the follow object, so it moves with the follow camera.
        rotation.targetCamera = Make("Lens", follow.transform).transform;
        rotation.normalTargetCameraParent = follow.transform;
        // The rule and the UI hold references to each other, so both are created before either
        // link is set.
        CarParkGameRule rule = Add<CarParkGameRule>("GameRule");
        rule.followCamera = follow;
        rule.cameraList = new[] { "Camera1", "Camera2", "FirstView" };
        Transform canvas = Make("Canvas").transform;
        CarParkUICtrl ui = Add<CarParkUICtrl>("UI", canvas);
        ui.gameRule = rule;
        rule.uiCtrl = ui;
        // Panels start inactive and carry a UITween named after themselves.
        ui.pause = Panel("Pause", canvas);
        ui.fail = Panel("Fail", canvas);
        ui.win = Panel("win", canvas);
        // These panels are only named children under win; no field refers to them.
        foreach (string name in new[] { "winOver", "winOverButton", "Star1", "Star2", "Star3" })
        {
            Panel(name, ui.win.transform);
        }
        ui.result = Panel("Result", ui.win.transform);
        // Texts sets each named public field by reflection, so every name here must match a public
        // field of the UI script.
        Texts(ui, ui.win.transform, "starBonue", "timeBonus", "totalBonus", "starInfo", "timeInfo");
        Texts(ui, ui.result.transform, "FreeMode_goodCountText", "FreeMode_goodRatioText", "FreeMode_goodBonusText", "FreeModeTotal");
        Texts(ui, Panel("ShowInfo", canvas).transform, "infoText");
        Texts(ui, ui.fail.transform, "failHint");
        // Both reward pop-ups start inactive; PlayAnim shows them for animTime seconds.
        ui.getCashAnim = Make("GetCash", canvas, false).AddComponent<GetRewardAnim>();
        ui.getCashAnimText = Add<Text>("getCashAnimText", ui.getCashAnim.transform);
        rule.cashAnim = Make("Reward", canvas, false).AddComponent<GetRewardAnim>();
        rule.cashAnimText = Add<Text>("cashAnimText", rule.cashAnim.transform);
        rule.freeModeTip = Make("FreeModeTip", canvas, false);
        // Fill runs last so it only creates children for UI fields still null after the wiring
        // above.
        Fill(ui);
    }

    static GameObject BuildBike()
    {
        GameObject bike = Make("Bike");
        bike.AddComponent<Rigidbody>();
        bike.AddComponent<Collider>();
        bike.AddComponent<RMCRealisticMotorcycleController>();
        Make("CameraTarget", bike.transform).transform.localPosition = new Vector3(0, 1, 0);
        MotorDriverFirstView firstView = Add<MotorDriverFirstView>("FirstCamera", bike.transform);
        firstView.transform.localPosition = new Vector3(0, 1.6f, 0.2f);
        firstView.currentTransform = firstView.transform;
        // The first-person look starts disabled; SetFirstState turns it on.
        firstView.enabled = false;
        bike.AddComponent<PartyBus>().FirstCamera = firstView.gameObject;
        // When OverrideTargetData is called, this FirstView (0.1 forward) replaces the follow
        // camera's FirstView (1.6 up), matched by name.
        bike.AddComponent<OverrideLanvozaCamera>().firstView = View("FirstView", 0, 0, 0.1f);
        MotorDriverAnimator driver = bike.AddComponent<MotorDriverAnimator>();
        driver.passagerTargetTransform = Make("Seat", bike.transform).transform;
        // The seat at (0, 0.8, -0.4) is the same point Path puts at the seat end of each passenger
        // path.
        driver.passagerTargetTransform.localPosition = new Vector3(0, 0.8f, -0.4f);
        // In both arrays index 0 is the left side (-1) and index 1 the right side (+1).
        driver.passagerGetOnPath = new[] { Path("GetOnLeft", bike, -1, true), Path("GetOnRight", bike, 1, true) };
        driver.passagerGetOffPath = new[] { Path("GetOffLeft", bike, -1, false), Path("GetOffRight", bike, 1, false) };
        driver.wheelSkid = Make("WheelSkid", bike.transform, false);
        // The four path objects are listed so SetSplineUpdate can switch them together; they start
        // inactive.
        bike.AddComponent<CarMachineCtrl>().splines = new[] { driver.passagerGetOnPath[0].gameObject, driver.passagerGetOnPath[1].gameObject, driver.passagerGetOffPath[0].gameObject, driver.passagerGetOffPath[1].gameObject };
        return bike;
    }

    /// <summary>
    /// A path on one side of the bike: from the ground up to the seat to get on, the other way to get off.
    /// </summary>
    static Transform Path(string name, GameObject bike, float side, bool getOn)
    {
        Transform path = Make(name, bike.transform, false).transform;
        // Example: the left get-on path runs from (-1, 0, -0.4) to (0, 0.8, -0.4), and the get-off
        // path lists the same two points in reverse.
        Vector3 ground = new Vector3(side, 0, -0.4f), seat = new Vector3(0, 0.8f, -0.4f);
        foreach (Vector3 point in getOn ? new[] { ground, seat } : new[] { seat, ground })
        {
            // The points are children in walking order, which is the order Passager walks them in.
            Make("Point", path).transform.localPosition = point;
        }
        return path;
    }

    /// <summary>
    /// A level: a pickup (GetOnN, its passenger waiting beside it) and a drop-off (GetOffN) a
    /// mission, a start point and the final point; free mode has random start points instead.
    /// </summary>
    static GameObject BuildLevel(string name, int missions, bool free)
    {
        GameObject level = Make(name);
        LevelCreator creator = level.AddComponent<LevelCreator>();
        // The arrays are still sized by missions, so free mode gets three pairs while missionCount
        // is 0.
        creator.missionCount = free ? 0 : missions;
        creator.getOnAreas = new GameObject[missions];
        creator.getOffAreas = new GameObject[missions];
        for (int i = 0; i < missions; i++)
        {
            // Sides alternate: mission 1 waits at -2 and mission 2 at +2, and each drop-off spot
            // is on the opposite side.
            float side = i % 2 == 0 ? -2 : 2;
            ParkingGetOnArea on = Add<ParkingGetOnArea>("GetOn" + (i + 1), level.transform);
            // Example: for mission 2 (i = 1) the pickup is at (30, 0, 40) and its drop-off at (30,
            // 0, 80).
            on.transform.localPosition = new Vector3(i * 30, 0, 40);
            on.passagerTargetTransform = Make("Wait", on.transform).transform;
            on.passagerTargetTransform.localPosition = new Vector3(side, 0, 0);
            // The passenger is parented to the wait point; OnEnable of the pickup checks this
            // parent before putting the passenger back.
            on.currentPasssager = Add<Passager>("Passager" + (i + 1), on.passagerTargetTransform);
            on.gameObject.AddComponent<PassagerSoundEffectTrigger>().passager = on.currentPasssager;
            MotorSkidPath skid = Add<MotorSkidPath>("SkidPath", on.transform);
            skid.paths = new Transform[3];
            for (int p = 0; p < 3; p++)
            {
                skid.paths[p] = Make("Skid" + p, skid.transform).transform;
                // The skid points lie 3, 6 and 9 ahead of the pickup.
                skid.paths[p].localPosition = new Vector3(0, 0, 3 * p + 3);
            }
            ParkingGetOffArea off = Add<ParkingGetOffArea>("GetOff" + (i + 1), level.transform);
            off.transform.localPosition = new Vector3(i * 30, 0, 80);
            off.passagerTargetTransform = Make("Spot", off.transform).transform;
            off.passagerTargetTransform.localPosition = new Vector3(-side, 0, 0);
            // Only the first pickup starts active; LevelCreator shows each next area as missions
            // end.
            on.gameObject.SetActive(i == 0);
            off.gameObject.SetActive(false);
            creator.getOnAreas[i] = on.gameObject;
            creator.getOffAreas[i] = off.gameObject;
        }
        if (free)
        {
            FreeModeRandomPoint random = level.AddComponent<FreeModeRandomPoint>();
            random.startPoints = new[] { Make("StartPoint1", level.transform), Make("StartPoint2", level.transform), Make("StartPoint3", level.transform) };
            // StartPoint1 stays at the level origin, and the other two sit 20 to either side.
            random.startPoints[1].transform.localPosition = new Vector3(-20, 0, 0);
            random.startPoints[2].transform.localPosition = new Vector3(20, 0, 0);
        }
        else
        {
            creator.startPoint = Make("StartPoint", level.transform);
            creator.finalPoint = Add<ParkArea>("FinalPoint", level.transform).gameObject;
            // The final point is at z 120, past every drop-off at z 80.
            creator.finalPoint.transform.localPosition = new Vector3(0, 0, 120);
        }
        Add<Renderer>("Door", level.transform).gameObject.AddComponent<ColorDoor>();
        Add<Animator>("Spectator", level.transform).gameObject.AddComponent<DancePeople>();
        return level;
    }

    /// <summary>
    /// x is sideways, y up and z forward, in the target's own axes.
    /// </summary>
    static FollowData View(string name, float x, float y, float z)
    {
        return new FollowData { name = name, offset = new Vector3(x, y, z) };
    }

    /// <summary>
    /// Each name must be a public instance field of the script's type that can hold a Text;
    /// otherwise GetField returns null and the call throws.
    /// </summary>
    static void Texts(Component script, Transform parent, params string[] fields)
    {
        foreach (string field in fields)
        {
            script.GetType().GetField(field).SetValue(script, Add<Text>(field, parent));
        }
    }
}
