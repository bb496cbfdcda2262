/*
 * Checks reusable interaction components on objects built directly under the canvas instead of
 * inside a level: a draggable item with no raycast target, a relay of 2D trigger and collision
 * events, two swipe components and a shake detector. Each test starts with Game.Launch(), builds
 * its objects with Build, and drives pointer or device input through the returned Player. The
 * tests then assert on positions, or on counters and a log that the components' UnityEvent
 * listeners fill.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Press and trigger relays, swipe and shake, on objects placed as a level prefab would.</summary>
public class ComponentTests
{
    /// <summary>
    /// Looked up by name on every access, so it resolves to the canvas of whichever launch is
    /// current.
    /// </summary>
    private static Transform Canvas => GameObject.Find("Canvas").transform;

    [Fact]
    public void TriggerEventSystemPressesItemsThatAreNoRaycastTarget()
    {
        var p = Game.Launch();
        var item = Build.Img("item", Canvas, 0, 0, 100, 100);
        // With raycasting off, the press can reach the item only through the box collider added
        // below, which is the case this test covers.
        item.raycastTarget = false;
        item.gameObject.AddComponent<DraggableItem>();
        Build.Box(item.gameObject, 100, 100);
        p.Down(560, 970);
        p.Move(660, 1070, 0.2f);
        p.Up();
        // Between press and release the pointer moved by (100, 100), and the item must end at
        // (640, 1060).
        Assert.Equal(new Vector3(640, 1060), item.transform.position);
        // After release, a further pointer move must not drag the item.
        p.Move(700, 700);
        Assert.Equal(new Vector3(640, 1060), item.transform.position);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TriggerEmitterRelaysTriggersAndCollisionsOnlyWhileEnabled()
    {
        var p = Game.Launch();
        var log = new List<string>();
        // Builds a 50x50 relay with a box collider, a trigger when trigger is true and a solid one
        // otherwise. Trigger events log the other collider's name, while collisions log the other
        // game object's name.
        TriggerEmitter Emitter(string name, float x, bool trigger)
        {
            var e = Build.Node(name, Canvas, x, 0, 50, 50).AddComponent<TriggerEmitter>();
            Build.Box(e.gameObject, 50, 50, trigger);
            e.OnTriggerEnter2d.AddListener(c => log.Add(name + " enter " + c.name));
            e.OnTriggerExit2d.AddListener(c => log.Add(name + " exit " + c.name));
            e.OnCollisionEnter2d.AddListener(c => log.Add(name + " hit " + c.gameObject.name));
            return e;
        }
        var a = Emitter("a", 0, true);
        var b = Emitter("b", 200, true);
        var c1 = Emitter("c", -200, false);
        var d = Emitter("d", -400, false);
        // Moving b onto a overlaps two triggers. After one wait both report enter, and after b
        // moves 500 away both report exit, with a's entry logged before b's in each pair.
        b.transform.position = a.transform.position;
        p.Wait(0.1f);
        b.transform.position += new Vector3(500, 0);
        p.Wait(0.1f);
        Assert.Equal(new[] { "a enter b", "b enter a", "a exit b", "b exit a" }, log);
        log.Clear();
        // c and d have solid colliders and are pushed together, but c's relay is disabled first,
        // so only d reports the hit.
        d.transform.position = c1.transform.position;
        c1.enabled = false;
        p.Wait(0.1f);
        Assert.Equal(new[] { "d hit c" }, log);
    }

    [Fact]
    public void SwipeableItemFiresOncePerPressInItsDirection()
    {
        var p = Game.Launch();
        var item = Build.Img("swipe", Canvas, 0, 0, 200, 200).gameObject.AddComponent<SwipeableItem>();
        // The assertions below fix the convention: a drag to the right falls in 45..135 and a drag
        // upward falls in -45..-45..45, so 0 is up and angles grow towards the right.
        item.angleMin = 45;
        item.angleMax = 135;
        int right = 0, up = 0;
        item.onSwiped.AddListener(() => right++);
        var upOption = new SwipeableItem.SwipeOption { angleMin = -45, angleMax = 45 };
        upOption.onSwiped.AddListener(() => up++);
        item.swipeOptions = new[] { upOption };
        p.Down("swipe");
        // A small first move does not fire yet.
        p.Move(560, 960);
        Assert.Equal(0, right);
        // Two further moves right within the same press still count once.
        p.Move(700, 960, 0.2f);
        p.Move(800, 960, 0.2f);
        p.Up();
        Assert.Equal((1, 0), (right, up));
        p.Down("swipe");
        // A drag upward (y from 960 to 1200) matches only the option.
        p.Move(540, 1200, 0.2f);
        p.Up();
        Assert.Equal((1, 1), (right, up));
    }

    [Fact]
    public void SwipeableItemV2FiresItsOptionAndTheMainEventOnce()
    {
        var p = Game.Launch();
        var item = Build.Img("swipe2", Canvas, 0, 0, 200, 200).gameObject.AddComponent<SwipeableItemV2>();
        int left = 0, any = 0;
        // The option covers 135..225, which is a drag to the left, and needs a drag of at least
        // 50.
        var leftOption = new SwipeableItemV2.SwipeOption { angleMin = 135, angleMax = 225, dragSize = 50 };
        leftOption.onSwiped.AddListener(() => left++);
        item.swipeOptions = new[] { leftOption };
        item.onSwiped.AddListener(() => any++);
        p.Wait(0.1f);
        p.Down("swipe2");
        // The first short move stays under the option's drag size, so nothing fires.
        p.Move(500, 960, 0.1f);
        Assert.Equal(0, left);
        p.Move(300, 960, 0.2f);
        p.Up();
        // Both the option's event and the main event fire once.
        Assert.Equal((1, 1), (left, any));
        p.Down("swipe2");
        // An upward drag matches no option and fires neither, so the main event does not fire
        // alone.
        p.Move(540, 1200, 0.2f);
        p.Up();
        Assert.Equal((1, 1), (left, any));
        // A mouse press has a negative pointer id and no touch: the mouse position is read.
        item.OnPointerDown(new PointerEventData { pointerId = -1 });
        // The press comes from the direct OnPointerDown call above rather than from the Player,
        // and the move left fires both events again.
        p.Move(300, 1200, 0.2f);
        Assert.Equal((2, 2), (left, any));
    }

    [Fact]
    public void ShakeDetectorIgnoresASteadyTiltAndFiresOnAShake()
    {
        var p = Game.Launch();
        var shake = Build.Node("shaker", Canvas).AddComponent<ShakeDetector>();
        int shakes = 0;
        shake.onShake.AddListener(() => shakes++);
        p.Wait(0.1f);
        // Turning upside down and then holding still for a second must not count as a shake.
        p.Tilt(DeviceOrientation.PortraitUpsideDown);
        p.Wait(1);
        Assert.Equal(0, shakes);
        p.Shake();
        Assert.True(shakes > 0);
    }
}
