/*
 * Tests single components on bare GameObjects without the Player, stepping Engine.Frame by hand at
 * 30 frames a second. Engine is static, so each test resets it and the assembly attribute turns
 * off parallel runs that would share it. Wait rounds to whole frames: 0.3 s is 9 frames, 0.27 s is
 * 8.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScenePieceTests
{
    public ScenePieceTests()
    {
        Engine.Reset();
    }

    static void Wait(float seconds)
    {
        for (int i = 0; i < System.Math.Round(seconds * 30); i++)
        {
            Engine.Frame(1f / 30);
        }
    }

    [Fact]
    public void ColorDoorLoopsHalfRedGreenYellow()
    {
        GameObject door = new GameObject("Door");
        Material mat = door.AddComponent<Renderer>().material;
        door.AddComponent<ColorDoor>();
        // After one frame, each colour shows at half strength every 0.3 s: red, green, then yellow
        // halved to (0.5, 0.46) at 0.9 s; the 0.27 s wait ends one frame short of that, hence the
        // wider tolerance.
        Engine.Frame(1f / 30);
        Wait(0.3f);
        Assert.Equal(0.5f, mat.color.r, 2);
        Assert.Equal(0f, mat.color.g, 2);
        Wait(0.3f);
        Assert.Equal(0.5f, mat.color.g, 2);
        Assert.Equal(0f, mat.color.r, 2);
        Wait(0.27f);
        Assert.Equal(0.46, mat.color.g, 0.06);
        Assert.Equal(0.5, mat.color.r, 0.06);
        Wait(0.33f);
        Assert.Equal(0.5f, mat.color.r, 2);
        Assert.Equal(0f, mat.color.g, 2);
    }

    [Fact]
    public void SpectatorDancesThenWalksClimbsAndVanishes()
    {
        GameObject man = new GameObject("Spectator");
        Animator animator = man.AddComponent<Animator>();
        DancePeople dance = man.AddComponent<DancePeople>();
        Engine.Frame(1f / 30);
        Assert.Equal("dance", animator.stateName);

        // Starting left of the path, the spectator jumps to the first point and walks; by 2.5 s it
        // climbs toward the raised last point and is hidden 3 s later.
        man.transform.position = new Vector3(-3, 2, 0);
        Transform[] points = { Point(0, 0, 0), Point(0, 0, 2), Point(0, 1, 3) };
        dance.WalkToTarget(points);
        Assert.Equal(new Vector3(0, 0, 0).ToString(), man.transform.position.ToString());
        Assert.Equal("IdleWalk", animator.stateName);
        Wait(2.5f);
        Assert.Equal("UphillWalk", animator.stateName);
        Assert.True(man.transform.position.y > 0);
        Wait(3);
        Assert.False(man.activeSelf);
    }

    [Fact]
    public void SpectatorOnTheLastPointsRightSideStartsAtTheSecondLast()
    {
        GameObject man = new GameObject("Spectator");
        man.AddComponent<Animator>();
        DancePeople dance = man.AddComponent<DancePeople>();
        // From the right of the points it starts at index 1 and keeps its own position.
        man.transform.position = new Vector3(5, 0, 0);
        dance.WalkToTarget(new[] { Point(0, 0, 0), Point(0, 0, 2), Point(0, 1, 3) });
        Assert.Equal(1, dance.nowPoint);
        Assert.Equal(5f, man.transform.position.x);
    }

    [Fact]
    public void UiOffsetEasesToOriginThenToOriginPlusOrMinusTheOffset()
    {
        GameObject button = new GameObject("Button", typeof(RectTransform));
        FixedRelativePosition offset = button.AddComponent<FixedRelativePosition>();
        // Origin (10, 20) with offset (3, 4): it first settles on the origin, then true moves it
        // to origin plus offset (y 24) and false to (7, 16), each within 0.2 s, 6 frames.
        offset.OriginPosition = new Vector2(10, 20);
        offset.OffectValue = new Vector2(3, 4);
        Wait(0.2f);
        RectTransform rect = (RectTransform)button.transform;
        Assert.Equal(10f, rect.anchoredPosition.x, 2);
        offset.StartRevise(new Vector2(10, 20), offset, true);
        Wait(0.2f);
        Assert.Equal(24f, rect.anchoredPosition.y, 2);
        offset.StartRevise(new Vector2(10, 20), offset, false);
        Wait(0.2f);
        Assert.Equal(7f, rect.anchoredPosition.x, 2);
        Assert.Equal(16f, rect.anchoredPosition.y, 2);
    }

    static Transform Point(float x, float y, float z)
    {
        Transform point = new GameObject("Point").transform;
        point.position = new Vector3(x, y, z);
        return point;
    }
}
