// Each test opens the game as a player does, with the menu's play button and the example's scene
// "main", then drives only the mouse and frames.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests run one at a time because Engine, Input and Time are static and every test reloads the
/// same scene into them.
/// </summary>
public class GameTests
{
    GameManager gm;

    /// <summary>
    /// xUnit builds a new instance for each test. The button is released and one frame is run so
    /// that a press left over from an earlier test neither stays held nor counts as held last
    /// frame, and that frame also runs Awake and Start. Engine.Clear does not reset the clock, so
    /// Time.time keeps counting across tests and every timing here is relative.
    /// </summary>
    public GameTests()
    {
        MainScene.Register();
        Input.SetButton("Fire1", false);
        Input.mousePosition = new Vector3(400, 300, 0);
        new GameObject("Menu").AddComponent<Loader>().LoadGame();
        Frames(0.02);
        gm = GameManager.GM;
    }

    static void Frames(double seconds)
    {
        // This rounds to whole 0.02 s frames: 1.1 s is 55 frames and 0.9 s is 45.
        for (int i = 0; i < (int)(seconds / 0.02 + 0.5); i++)
        {
            Engine.Frame(0.02f);
        }
    }

    /// <summary>
    /// One frame runs after moving, so Engine.Pointer sees the new position.
    /// </summary>
    static void Point(Vector3 screen)
    {
        Input.mousePosition = screen;
        Frames(0.02);
    }

    static void MoveTo(Component part)
    {
        // This aims the ray at the part's centre, where its box is nearer the camera than the
        // board.
        Point(Camera.main.WorldToScreenPoint(part.transform.position));
    }

    static void Button(bool down)
    {
        // The following frame is the only one where GetButtonDown is true, so a press delivers
        // OnMouseDown once.
        Input.SetButton("Fire1", down);
        Frames(0.02);
    }

    static void Plug(JackManager jack, SlotManager slot)
    {
        MoveTo(jack);
        Button(true);
        MoveTo(slot);
        Button(false);
    }

    static void Click(SlotManager slot)
    {
        MoveTo(slot);
        Button(true);
        Button(false);
    }

    static JackManager Ringing(JackManager[] jacks)
    {
        // Single also checks that exactly one jack on the side rings, and throws otherwise.
        return jacks.Single(j => j.isRing);
    }

    // Plugs each side's ringing jack into the slot it must reach.
    void Answer()
    {
        JackManager left = Ringing(gm.lJacks);
        JackManager right = Ringing(gm.rJacks);
        // The value of slotDest indexes the slot array of the same side.
        Plug(left, gm.lSlots[left.slotDest]);
        Plug(right, gm.rSlots[right.slotDest]);
    }

    static string Light(MeshRenderer light)
    {
        return light.material.name;
    }

    [Fact]
    public void PlayReplacesTheOpenSceneWithMain()
    {
        // This is a second load from inside the running game; LoadScene clears every object first,
        // so only one GameManager remains.
        new GameObject("Menu").AddComponent<Loader>().LoadGame();
        Assert.Empty(Object.FindObjectsOfType<Loader>());
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        Assert.Equal(8, Object.FindObjectsOfType<JackManager>().Length);
    }

    [Fact]
    public void CallRingsOneJackAndItsSlotEachSideAfterOneSecond()
    {
        // Counting the constructor's frame, the first call must come between about 0.92 and 1.12 s
        // after loading.
        Frames(0.9);
        Assert.False(gm.suoneria.isPlaying);
        Frames(0.2);
        foreach (var (jacks, slots) in new[] { (gm.lJacks, gm.lSlots), (gm.rJacks, gm.rSlots) })
        {
            JackManager jack = Ringing(jacks);
            Assert.Equal("accesa", Light(jack.jackSpiaRenderer));
            Assert.Same(slots[jack.slotDest], slots.Single(s => s.isRing));
            Assert.Equal("accesa", Light(slots[jack.slotDest].slotSpiaRenderer));
        }
        Assert.True(gm.suoneria.isPlaying);
    }

    [Fact]
    public void DraggedJackFollowsTheCursorAndPlugsIntoAnySlot()
    {
        JackManager jack = gm.lJacks[0];
        SlotManager slot = gm.rSlots[2];
        MoveTo(jack);
        Button(true);
        // After moving 30 and 40 pixels away, the held jack must end within 3 pixels of the
        // cursor.
        Point(Input.mousePosition + new Vector3(30, 40, 0));
        Assert.True(Vector3.Distance(Input.mousePosition, Camera.main.WorldToScreenPoint(jack.transform.position)) < 3);
        MoveTo(slot);
        Assert.Equal(slot.transform.position, jack.transform.position);
        Assert.Equal("connessa", Light(jack.jackSpiaRenderer));
        Assert.Equal("connessa", Light(slot.slotSpiaRenderer));
        Assert.Equal("jackplug", slot.jackIn.clip.name);
        Assert.True(slot.jackIn.isPlaying);
    }

    [Fact]
    public void JackReleasedAwayFromASlotGoesBackAndCanBeTakenAgain()
    {
        JackManager jack = gm.rJacks[1];
        Vector3 start = jack.transform.position;
        MoveTo(jack);
        Button(true);
        // This point is above the slot row, over the board but over no slot.
        Point(new Vector3(400, 450, 0));
        Button(false);
        Assert.Equal(start, jack.transform.position);
        Plug(jack, gm.rSlots[0]);
        Assert.Equal(gm.rSlots[0].transform.position, jack.transform.position);
    }

    [Fact]
    public void BothCorrectJacksAnswerTheCallAndItsDialoguePlaysUntilStop()
    {
        Frames(1.1);
        JackManager left = Ringing(gm.lJacks);
        Vector3 start = left.transform.position;
        Answer();
        Assert.False(gm.suoneria.isPlaying);
        MeshRenderer[] lights = gm.connectedSlots.Select(s => s.slotSpiaRenderer).Append(left.jackSpiaRenderer)
            .Append(Ringing(gm.rJacks).jackSpiaRenderer).ToArray();
        Assert.All(lights, l => Assert.Equal("in uso", Light(l)));
        // A caller with the icon on the left, then the player with it on the right.
        Assert.Equal(gm.dialoghi[0].testo, gm.testoNpc.text);
        Assert.Same(gm.personaggi[2], gm.leftSprite.sprite);
        // Each line's delay is 2, so 2.1 s moves on to the next line.
        Frames(2.1);
        Assert.Equal(gm.dialoghi[1].testo, gm.testoPlayer.text);
        Assert.Same(gm.personaggi[0], gm.mainSpriteR.sprite);
        Assert.False(gm.leftSprite.enabled);
        // No new call while the slots are busy; the stop entry clears the board.
        Frames(1.8);
        Assert.False(gm.suoneria.isPlaying);
        Frames(0.2);
        Assert.Equal(start, left.transform.position);
        Assert.All(lights, l => Assert.Equal("spenta", Light(l)));
        Assert.Equal("", gm.testoPlayer.text + gm.testoNpc.text);
        // This is long enough for the next call to ring, as after loading.
        Frames(1.1);
        // The next call goes on from the next entry: a caller on the right, the player on the left.
        Answer();
        Assert.Equal(gm.dialoghi[2].testo, gm.testoNpc.text);
        Assert.Same(gm.personaggi[3], gm.rightSprite.sprite);
        Frames(2.1);
        Assert.Same(gm.personaggi[1], gm.mainSprite.sprite);
        Assert.False(gm.mainSpriteR.enabled);
    }

    [Fact]
    public void StopLeavesNoPortraitOnScreen()
    {
        Frames(1.1);
        Answer();
        // The 4.2 s cover both lines' delays of 2 after answering.
        Frames(4.2);
        Image[] portraits = { gm.leftSprite, gm.rightSprite, gm.mainSprite, gm.mainSpriteR };
        Assert.DoesNotContain(portraits, p => p.enabled || p.sprite != null);
    }

    [Fact]
    public void ClickingASlotSendsBackOnlyAWrongJack()
    {
        Frames(1.1);
        JackManager jack = Ringing(gm.lJacks);
        SlotManager dest = gm.lSlots[jack.slotDest];
        SlotManager wrong = gm.lSlots.First(s => s != dest);
        JackManager other = gm.lJacks.First(j => j != jack);
        Vector3 start = jack.transform.position;
        // Each light goes back to ringing while its call is open, else off.
        Plug(other, dest);
        Click(dest);
        Assert.Equal("accesa", Light(dest.slotSpiaRenderer));
        Assert.Equal("spenta", Light(other.jackSpiaRenderer));
        Plug(jack, wrong);
        Click(wrong);
        Assert.Equal(start, jack.transform.position);
        Assert.Equal("accesa", Light(jack.jackSpiaRenderer));
        Assert.Equal("spenta", Light(wrong.slotSpiaRenderer));
        Assert.Equal("jackunplug", wrong.jackIn.clip.name);
        Assert.True(wrong.jackIn.isPlaying);
        // After being sent back, the jack can still be plugged into the right slot, and a click
        // leaves it there.
        Plug(jack, dest);
        Click(dest);
        Assert.Equal(dest.transform.position, jack.transform.position);
    }

    [Fact]
    public void OnlyTheRingingJackInItsOwnSidesSlotCounts()
    {
        Frames(1.1);
        JackManager left = Ringing(gm.lJacks);
        JackManager right = Ringing(gm.rJacks);
        // This is a left slot at the right jack's destination index, so only the side is wrong.
        SlotManager otherSide = gm.lSlots[right.slotDest];
        Plug(right, otherSide);
        // This picks any left slot other than the destination and the one already taken.
        Plug(left, gm.lSlots.First(s => s.id != left.slotDest && s != otherSide));
        Assert.Empty(gm.connectedSlots);
    }

    [Fact]
    public void EdgeAreaPansTheCameraTarget()
    {
        // Pixel 790 lies in the right strip, which spans x 760 to 800.
        Point(new Vector3(790, 300, 0));
        Assert.Equal(new Vector3(2, 0, 0), Camera.main.GetComponent<SmoothLookAt>().target.position);
    }

    [Fact]
    public void EdgeAreasStepOnceEachWayAndOnlyWhileEnabled()
    {
        Transform target = Camera.main.GetComponent<SmoothLookAt>().target;
        Vector3 center = new Vector3(400, 300, 0);
        Vector3 down = new Vector3(400, 10, 0);
        // Pointer fires OnPointerEnter only when the strip under the mouse changes, so passing
        // through the centre makes the second visit to the bottom strip count. Both steps still
        // leave y at the -1.5 corner.
        Point(down);
        Point(center);
        Point(down);
        Assert.Equal(-1.5f, target.position.y);
        // Pixel y 590 is in the top strip, which spans 560 to 600.
        Point(new Vector3(400, 590, 0));
        Assert.Equal(0, target.position.y);
        MouseArea downArea = Object.FindObjectsOfType<MouseArea>().Single(a => a.id == 1);
        downArea.SetDisabled();
        Point(down);
        Assert.Equal(0, target.position.y);
        downArea.SetEnabled();
        // The mouse goes back to the centre first, so entering the bottom strip counts as a change
        // again.
        Point(center);
        Point(down);
        Assert.Equal(-1.5f, target.position.y);
    }

    [Fact]
    public void CameraTurnsTowardItsTargetEasedOrAtOnce()
    {
        Transform cam = Camera.main.transform;
        // This is the direction to the target at (2, 0, 0) as seen from the camera at (0, 0, -10).
        Vector3 toTarget = new Vector3(2, 0, 10).normalized;
        Point(new Vector3(790, 300, 0));
        float left = Vector3.Distance(cam.rotation * Vector3.forward, toTarget);
        // One frame in, the eased turn has started but is far from done.
        Assert.InRange(left, 0.01f, 0.19f);
        Frames(2);
        Assert.True(Vector3.Distance(cam.rotation * Vector3.forward, toTarget) < 0.01f);
        // Snapped, the back axis points at the target.
        Camera.main.GetComponent<SmoothLookAt>().smooth = false;
        Frames(0.02);
        Assert.True(Vector3.Distance(cam.rotation * -Vector3.forward, toTarget) < 0.001f);
    }
}
