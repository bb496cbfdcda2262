using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>The level prefabs 104 to 113, as their scenes set them up.</summary>
public static partial class Levels
{
    public static GameObject Level104() => Level<Level104>((root, level) =>
    {
        level.anim = Img("anim", root.transform, 0, 200, 500, 700).gameObject.AddComponent<Animator>();
        level.b = Img("b", root.transform, 0, -450, 300, 200).gameObject.AddComponent<ButtonExtended>();
    });

    // The hair sits unseen on the girl's head, above her collider; the hat waits bottom left.
    public static GameObject Level106() => Level<Level106>((root, level) =>
    {
        var t = root.transform;
        Audio(root, "giggle");
        level.girl = Img("girl", t, 0, 250, 400, 600);
        Box(level.girl.gameObject, 300, 300).offset = new Vector2(0, -50);
        level.girlBald = Build.Sprite("girlBald");
        level.girlHappy = Build.Sprite("girlHappy");
        var hair = Img("hair", t, 0, 500, 260, 120);
        hair.color = new Color(1, 1, 1, 0);
        Box(hair.gameObject, 200, 100);
        level.hair = hair.gameObject.AddComponent<DraggableItem>();
        var hat = Img("hat", t, -250, -450, 250, 200).gameObject;
        level.hat = hat.AddComponent<ButtonExtended>();
        hat.AddComponent<TriggerEmitter>();
        Box(hat, 200, 150).enabled = false;
        var hatWithHair = Img("hatWithHair", t, -250, -450, 250, 200).gameObject;
        Box(hatWithHair, 200, 150);
        hatWithHair.AddComponent<DraggableItem>();
        level.hatWithHair = hatWithHair.AddComponent<TriggerEmitter>();
        hatWithHair.SetActive(false);
        level.smileSound = Node("smileSound", t);
        Audio(level.smileSound, "smile");
        level.smileSound.SetActive(false);
    });

    // Numbers are pressed through TriggerEventSystem; child 0 is the digit that snaps onto a place.
    public static GameObject Level107() => Level<Level107>((root, level) =>
    {
        float[] startX = { 200, -400, 400, 0, -200 };
        level.places = new Transform[5];
        level.numbers = new TriggerEmitter[5];
        for (int i = 0; i < 5; i++)
        {
            var place = Img("places" + i, root.transform, -400 + 200 * i, 300, 160, 160).gameObject;
            place.tag = "Enemy";
            Box(place, 120, 120);
            level.places[i] = place.transform;
        }
        for (int i = 0; i < 5; i++)
        {
            var number = Img("numbers" + i, root.transform, startX[i], -300, 140, 140);
            number.raycastTarget = false;
            Text("digit", number.transform, 0, 0, (i + 1).ToString(), true).raycastTarget = false;
            Box(number.gameObject, 100, 100);
            number.gameObject.AddComponent<DraggableItem>();
            level.numbers[i] = number.gameObject.AddComponent<TriggerEmitter>();
        }
    });

    public static GameObject Level108() => Level<Level108>((root, level) =>
    {
        Audio(root, "bottleTurn");
        level.bottle = Img("bottle", root.transform, 0, 150, 250, 600).transform;
        level.mayonezzed = Img("mayonezzed", root.transform, 0, -450, 500, 250);
        level.mayonezzed.color = new Color(1, 1, 1, 0);
        level.fx = Node("fx", root.transform, 0, -300);
        level.fx.AddComponent<ParticleSystem>();
        level.fx.SetActive(false);
    });

    // The rabbit runs from top right to the box bottom left; the trap starts off that line.
    public static GameObject Level109() => Level<Level109>((root, level) =>
    {
        var t = root.transform;
        Audio(root, "trapClose");
        var box = Img("box", t, -300, -450, 250, 250);
        box.sprite = level.boxClosed = Build.Sprite("boxClosed");
        level.boxOpen = Build.Sprite("boxOpen");
        level.box = box.gameObject.AddComponent<ButtonExtended>();
        level.rabbitShadow = Img("rabbitShadow", t, 300, 320, 200, 60).gameObject;
        var rabbit = Img("rabbit", t, 300, 400, 150, 200).gameObject;
        Circle(rabbit, 60).enabled = false;
        Audio(rabbit, "rabbitRun");
        level.rabbit = rabbit.AddComponent<TriggerEmitter>();
        level.trap = Img("trap", t, 300, -450, 200, 120);
        Box(level.trap.gameObject, 160, 100);
        level.trap.gameObject.AddComponent<DraggableItem>();
        level.trapClosed = Build.Sprite("trapClosed");
    });

    public static GameObject Level110() => Level<Level110>((root, level) =>
    {
        var t = root.transform;
        var cry = Audio(root, "babyCry");
        cry.loop = true;
        level.bebe = Img("bebe", t, 0, 100, 600, 800);
        level.glass1Btn = Img("glass1Btn", t, 0, 0, 500, 500).gameObject.AddComponent<ButtonExtended>();
        level.gozyasi = Img("gozyasi", t, 0, 350, 300, 100).gameObject;
        level.gaz = Img("gaz", t, 0, -350, 200, 200).gameObject;
        level.gaz.SetActive(false);
        level.bebeSmile = Build.Sprite("bebeSmile");
        level.smileSound = Clip("babySmile");
    });

    // Index 0 on the left bank, 1 on the right bank, 2 in the boat (its child, so it crosses along).
    public static GameObject Level112() => Level<Level112>((root, level) =>
    {
        var t = root.transform;
        level.snapSound = Clip("snap");
        level.slideSound = Clip("slide");
        level.boatPosLeft = Node("boatPosLeft", t, -150, -450).transform;
        level.boatPosRight = Node("boatPosRight", t, 150, -450).transform;
        level.boat = Btn("boat", t, 150, -450, 250, 150);
        GameObject[] Item(string kind, float y)
        {
            var states = new[]
            {
                Btn(kind + "0", t, -380, y, 160, 160).gameObject,
                Btn(kind + "1", t, 380, y, 160, 160).gameObject,
                Btn(kind + "2", level.boat.transform, 0, 150, 150, 150).gameObject,
            };
            states[0].SetActive(false);
            states[2].SetActive(false);
            return states;
        }
        level.sheep = Item("sheep", 400);
        level.marul = Item("marul", 100);
        level.wolf = Item("wolf", -200);
    });

    // Only the third apple has a collider: the plate catches nothing else. The drop button
    // (under the plate) is bigger than it, so a tap beside the plate drops the next apple.
    public static GameObject Level113() => Level<Level113>((root, level) =>
    {
        var t = root.transform;
        var apples = new Transform[3];
        var hands = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            apples[i] = Img("apple" + (i + 1), t, -300 + 300 * i, 600, 100, 100).transform;
            hands[i] = Img("hand" + (i + 1), t, -300 + 300 * i, -450, 150, 100).transform;
            hands[i].GetComponent<Image>().raycastTarget = false;
        }
        Circle(apples[2].gameObject, 50);
        (level.apple1, level.apple2, level.apple3) = (apples[0], apples[1], apples[2]);
        (level.hand1, level.hand2, level.hand3) = (hands[0], hands[1], hands[2]);
        level.btn = Btn("btn", t, 0, -650, 320, 200);
        var plate = Img("plate", t, 0, -650, 240, 60).gameObject;
        Box(plate, 200, 40);
        plate.AddComponent<DraggableItem>().enabled = false;
        level.plate = plate.AddComponent<TriggerEmitter>();
        var front = Img("plateFront", t, 0, -650, 240, 60);
        front.raycastTarget = false;
        level.plateFront = front.transform;
        level.ses = Clip("appleDrop");
    });
}
