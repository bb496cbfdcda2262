using UnityEngine;
using UnityEngine.UI;

/// <summary>The level prefabs 0, 1, 10, 11 and 100 to 103, as their scenes set them up.</summary>
public static partial class Levels
{
    public static GameObject Level0() => Build.Level<Level0>((root, level) =>
    {
        Build.Set(level, "wrongIconPrefab", Build.wrongIcon.transform);
        Build.Set(level, "correctIconPrefab", Build.correctPrefab.transform);
        string[] animals = { "fil", "aslan", "fare", "slot", "zebra" };
        for (int i = 0; i < animals.Length; i++)
            Build.Set(level, animals[i], Build.Btn(animals[i], root.transform, i == 4 ? 0 : i % 2 == 0 ? -250 : 250, 400 - i / 2 * 450, 350, 350));
    });

    public static GameObject Level1() => Build.Level<Level1>((root, level) =>
    {
        level.wrongIconPrefab = Build.wrongIcon;
        level.correctIconPrefab = Build.correctPrefab.gameObject;
        NumpadA(root.transform, level);
    });

    public static GameObject Level10() => Build.Level<Level10>((root, level) =>
    {
        var ok = Build.Btn("ok", root.transform, 0, 0, 300, 150, "OK");
        ok.gameObject.AddComponent<Level10_Ok>();
        ok.gameObject.AddComponent<DraggableItem>();
        level.ok = (RectTransform)ok.transform;
        level.slideSound = Build.Clip("slide");
        level.correctPrefab = Build.correctPrefab;
    });

    // The wall hangs down to y = 100: a straight drag hits it, the way round goes under it.
    public static GameObject Level11() => Build.Level("Level11", root =>
    {
        var target = Build.Img("target", root.transform, 300, 300, 200, 200).gameObject;
        target.tag = "Player";
        Build.Box(target, 200, 200);
        var obstacle = Build.Img("obstacle", root.transform, 0, 425, 60, 650).gameObject;
        obstacle.tag = "Enemy";
        Build.Box(obstacle, 60, 650);
        var cookie = Build.Img("cookie", root.transform, -300, 300, 100, 100).gameObject;
        Build.Circle(cookie, 50);
        cookie.AddComponent<DraggableItem>();
        var c = cookie.AddComponent<Level11_Cookie>();
        c.telSound = Build.Clip("tel");
        c.correctIcon = Build.correctPrefab;
        c.lv11 = root.transform;
    });

    // The egg starts in the player's hands (overlapping: the Enter only resets the count).
    public static GameObject Level100() => Build.Level<Level100>((root, level) =>
    {
        var player = Build.Img("player", root.transform, 0, -300, 300, 300).gameObject;
        player.tag = "Player";
        Build.Box(player, 300, 300);
        var egg = Build.Img("chocolateEgg", root.transform, 0, -250, 150, 200).gameObject;
        Build.Box(egg, 150, 200);
        Build.Img("openedEgg", egg.transform, 0, 0, 200, 200).gameObject.SetActive(false);
        egg.AddComponent<DraggableItem>();
        level.chocolateEgg = egg.AddComponent<TriggerEmitter>();
    });

    public static GameObject Level101() => Build.Level<Level101>((root, level) =>
    {
        level.wrongIconPrefab = Build.wrongPrefab;
        level.correctIconPrefab = Build.correctPrefab;
        NumpadA(root.transform, level);
    });

    public static GameObject Level102() => Build.Level<Level102>((root, level) =>
    {
        level.b = Build.Img("b", root.transform, 0, 0, 400, 400).gameObject.AddComponent<ButtonExtended>();
    });

    public static GameObject Level103() => Build.Level<Level103>((root, level) =>
    {
        Build.Audio(root, "shine");
        level.rubSound = Build.Audio(Build.Node("rubSound", root.transform), "rub");
        for (int i = 1; i <= 3; i++)
        {
            var glass = Build.Img("glass" + i + "Btn", root.transform, (i - 2) * 320, 0, 250, 400);
            Build.Img("dirt", glass.transform, 0, 0, 250, 400).raycastTarget = false;
            var shines = Build.Img("shines", glass.transform, 0, 0, 250, 400);
            shines.raycastTarget = false;
            shines.gameObject.SetActive(false);
            Build.Set(level, "glass" + i + "Btn", glass.gameObject.AddComponent<ButtonExtended>());
        }
    });

    /// <summary>Level1 and Level101's answer field and numpad: 1-9 in rows, then clear, 0, ok.</summary>
    private static void NumpadA(Transform root, MonoBehaviour level)
    {
        var input = Build.Text("inputField", root, 0, 450, "", true);
        ((RectTransform)input.transform).sizeDelta = new Vector2(600, 150);
        var digits = new Button[10];
        for (int d = 0; d < 10; d++)
            digits[d] = d == 0 ? Build.Btn("numpadButtons0", root, 0, -450, 200, 150, "0")
                : Build.Btn("numpadButtons" + d, root, -250 + (d - 1) % 3 * 250, 150 - (d - 1) / 3 * 200, 200, 150, d.ToString());
        Build.Set(level, "inputField", input);
        Build.Set(level, "numpadButtons", digits);
        Build.Set(level, "clearButton", Build.Btn("clearButton", root, -250, -450, 200, 150, "C"));
        Build.Set(level, "okButton", Build.Btn("okButton", root, 250, -450, 200, 150, "OK"));
    }
}
