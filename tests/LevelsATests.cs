/*
 * Plays levels 0, 1, 10, 11 and 100 to 103 through their scene objects, with a winning path and a
 * failing path for each level. Type taps numpad buttons by digit, Input reads the answer field,
 * and Rub drags back and forth across a glass. Waits after the input give each level's timers time
 * to run before win or wrong marks are checked. Failing paths also check that no errors were
 * recorded.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Levels 0, 1, 10, 11 and 100 to 103 played through the example's scene and commands.</summary>
public class LevelsATests
{
    private static void Type(Player p, params int[] digits)
    {
        // Digits map to the objects numpadButtons0 to numpadButtons9. For example, Type(p, 4, 0)
        // taps 4 and then 0.
        foreach (var d in digits) p.Tap("numpadButtons" + d);
    }

    private static string Input(Player p) => p.Get<TextMeshProUGUI>("inputField").text;

    /// <summary>Presses the glass and rubs it sideways (5 to 10 px a frame) for the given seconds.</summary>
    private static void Rub(Player p, string glass, float seconds = 2.5f)
    {
        p.Down(glass);
        float x = p.Find(glass).transform.position.x;
        // There are seconds x 2 moves of 0.5 s each, alternating 150 px right and left of the
        // glass at y 960. For example, 2.5 s gives i = 0..4, five moves, and 1 s gives two moves.
        for (int i = 0; i < seconds * 2; i++) p.Move(x + (i % 2 == 0 ? 150 : -150), 960, 0.5f);
        p.Up();
    }

    [Fact]
    public void Level0_TappingTheLionWins()
    {
        var p = Game.Level(0);
        p.Tap("aslan");
        // 1.2 s covers the win delay, which the flow tests place between 0.5 s and 1.1 s after the
        // winning input.
        p.Wait(1.2f);
        p.AssertWon();
    }

    [Fact]
    public void Level0_OtherAnimalsShowAWrongIconForOneSecond()
    {
        var p = Game.Level(0);
        foreach (var animal in new[] { "fil", "fare", "slot", "zebra" })
        {
            p.Tap(animal);
            // The wrong icon appears on the tapped animal and is gone after 1.1 s.
            Assert.Equal(p.Find(animal).transform.position, p.Find("wrongIcon").transform.position);
            p.Wait(1.1f);
            Assert.False(p.Has("wrongIcon"));
        }
        Assert.False(p.Won());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Level1_Typing40AndOkWins()
    {
        var p = Game.Level(1);
        Type(p, 4, 0);
        p.Tap("okButton");
        p.Wait(1.2f);
        p.AssertWon();
    }

    [Fact]
    public void Level1_FiveDigitsAtMostClearAndWrongAnswersMarked()
    {
        var p = Game.Level(1);
        // Of seven digits only the first five are kept, and 12345 is marked wrong.
        Type(p, 1, 2, 3, 4, 5, 6, 7);
        Assert.Equal("12345", Input(p));
        p.Tap("okButton");
        Assert.True(p.Has("wrongIcon"));
        p.Wait(1.1f);
        Assert.False(p.Has("wrongIcon"));
        p.Tap("clearButton");
        Assert.Equal("", Input(p));
        // Typed as 0, 4, 0, the answer is marked wrong even though it is 40 once the leading zero
        // is dropped, so the zero is not ignored.
        Type(p, 0, 4, 0);
        p.Tap("okButton");
        Assert.True(p.Has("wrongIcon"));
        p.Wait(2);
        Assert.False(p.Won());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Level10_DraggingOkFarLeftWins()
    {
        var p = Game.Level(10);
        p.Down("ok");
        // Dragging the button far left to x 40 wins.
        p.Move(40, 960, 0.5f);
        p.Up();
        p.Wait(1.2f);
        p.AssertWon();
    }

    [Fact]
    public void Level10_TooFarRightBringsAFreshButtonBackThatStillWins()
    {
        var p = Game.Level(10);
        var first = p.Find("ok");
        p.Down("ok");
        // Dragging right to x 940 destroys the button while the pointer is still down, and a clone
        // appears at the centre (540, 960).
        p.Move(940, 960, 0.5f);
        var ok = p.Find("ok");
        // Unity's overloaded == makes a destroyed object equal null, which Assert.Null would not
        // detect.
        Assert.True(first == null);
        Assert.Equal("ok(Clone)", ok.name);
        Assert.Equal(new Vector3(540, 960), ok.transform.position);
        // The first press is released, and then the clone itself is dragged left and wins.
        p.Up();
        p.Down("ok");
        p.Move(40, 960, 0.5f);
        p.Up();
        p.Wait(1.2f);
        p.AssertWon();
    }

    [Fact]
    public void Level11_CookieTakenRoundTheWallToThePlayerWins()
    {
        var p = Game.Level(11);
        p.Down("cookie");
        // The path goes left to x 240, right to x 840, then up to y 1260, which takes the cookie
        // round the wall.
        p.Move(240, 960, 0.3f);
        p.Move(840, 960, 0.5f);
        p.Move(840, 1260, 0.3f);
        p.Up();
        p.Wait(1.2f);
        p.AssertWon();
    }

    [Fact]
    public void Level11_EnemyThrowsTheCookieBackAndItStaysClamped()
    {
        var p = Game.Level(11);
        var cookie = p.Get<RectTransform>("cookie");
        p.Down("cookie");
        p.Move(540, 1260, 0.5f);
        p.Move(700, 1260, 0.2f);
        // The pointer ends at (700, 1260), but the cookie sits at anchored (-300, 300), thrown
        // back away from the pointer.
        Assert.Equal(new Vector2(-300, 300), cookie.anchoredPosition);
        p.Up();
        p.Down("cookie");
        p.Move(240, 0, 0.3f);
        p.Move(1040, 0, 0.5f);
        // Pushed to the bottom-right corner (1040, 0), the cookie stays clamped at anchored (400,
        // -40).
        Assert.Equal(new Vector2(400, -40), cookie.anchoredPosition);
        p.Up();
        p.Wait(1.2f);
        Assert.False(p.Won());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Level100_EggKeptAwayForTwoSecondsOpensAndWins()
    {
        var p = Game.Level(100);
        p.Down("chocolateEgg");
        p.Move(540, 1260, 0.3f);
        p.Up();
        // The egg is left up at y 1260. After 2 s the opened egg shows and the closed egg's image
        // is off, and 2.6 s later the level has won.
        p.Wait(2);
        Assert.True(p.Has("chocolateEgg/openedEgg"));
        Assert.False(p.Get<Image>("chocolateEgg").enabled);
        p.Wait(2.6f);
        p.AssertWon();
    }

    [Fact]
    public void Level100_BringingTheEggBackRestartsTheCount()
    {
        var p = Game.Level(100);
        p.Down("chocolateEgg");
        p.Move(540, 1260, 0.2f);
        p.Wait(1.5f);
        // Bringing the egg back down to y 710 for a moment resets the count. It is still closed
        // 1.5 s after returning and has opened by 2 s.
        p.Move(540, 710, 0.2f);
        p.Move(540, 1260, 0.2f);
        p.Wait(1.5f);
        Assert.False(p.Has("openedEgg"));
        p.Wait(0.5f);
        Assert.True(p.Has("openedEgg"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Level101_Typing6AndOkWins()
    {
        var p = Game.Level(101);
        Type(p, 6);
        p.Tap("okButton");
        p.Wait(1.2f);
        p.AssertWon();
    }

    [Fact]
    public void Level101_WrongAnswersShowTheWrongMark()
    {
        var p = Game.Level(101);
        foreach (var answer in new[] { new[] { 7 }, new[] { 6, 6 }, new int[0] })
        {
            // Clearing before each answer keeps answers apart. 7, 66 and an empty answer are all
            // wrong.
            p.Tap("clearButton");
            Type(p, answer);
            p.Tap("okButton");
            Assert.True(p.Has("wrong"));
            p.Wait(1.1f);
            Assert.False(p.Has("wrong"));
        }
        Assert.False(p.Won());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Level102_LeavingTheButtonAloneWins()
    {
        var p = Game.Level(102);
        // Left untouched for 9.1 s, the level wins.
        p.Wait(9.1f);
        p.AssertWon();
    }

    [Fact]
    public void Level102_EachPressRestartsTheWait()
    {
        var p = Game.Level(102);
        p.Wait(7);
        // A press at 7 s restarts the wait. 7 s later there is still no correct mark, and 9.2 s
        // after the press the level has won.
        p.Tap("b");
        p.Wait(7);
        Assert.False(p.Has("correct"));
        p.Wait(2.2f);
        p.AssertWon();
    }

    [Fact]
    public void Level103_RubbingAllThreeGlassesWins()
    {
        var p = Game.Level(103);
        // The glasses are rubbed out of order (2, 3, 1), and the level still wins.
        foreach (var glass in new[] { "glass2Btn", "glass3Btn", "glass1Btn" }) Rub(p, glass);
        p.Wait(1.2f);
        p.AssertWon();
    }

    [Fact]
    public void Level103_OnlyMovingPressesCleanAndTwoGlassesDoNotWin()
    {
        var p = Game.Level(103);
        p.Down("glass1Btn");
        p.Wait(3);
        p.Up();
        // Held without moving for 3 s, the dirt stays almost fully opaque, with alpha above 0.98.
        Assert.True(p.Get<Image>("glass1Btn/dirt").color.a > 0.98f);
        Rub(p, "glass1Btn", 1);
        // One second of rubbing, two moves, takes alpha to about half (0.4 to 0.6), with no shine
        // yet.
        Assert.InRange(p.Get<Image>("glass1Btn/dirt").color.a, 0.4f, 0.6f);
        Assert.False(p.Has("glass1Btn/shines"));
        Rub(p, "glass1Btn", 1.5f);
        Rub(p, "glass2Btn");
        // Another 1.5 s makes glass 1 shine, but two clean glasses out of three do not win.
        Assert.True(p.Has("glass1Btn/shines") && p.Has("glass2Btn/shines"));
        p.Wait(2);
        Assert.False(p.Won());
        Assert.Empty(Engine.errors);
    }
}
