/*
 * Plays levels 104 to 113 from text commands. Play starts a level, and Run feeds each
 * semicolon-separated piece of a string to Player.Execute, so whole input scripts fit in
 * constants. Shown looks for a spawned mark by its clone name, such as wrong(Clone) or
 * correct(Clone). Several failing paths check that the level shows the wrong mark, restores its
 * objects, and can then still be won.
 */
using UnityEngine;
using Xunit;

/// <summary>Levels 104 to 113 played with the example's typed commands.</summary>
public class LevelsBTests
{
    static Player Play(int level, string commands) => Run(Game.Level(level), commands);

    static Player Run(Player p, string commands)
    {
        // Each piece keeps its surrounding spaces, so "down b; shake" yields " shake". A trailing
        // ';' would add an empty piece.
        foreach (var line in commands.Split(';')) p.Execute(line);
        return p;
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so an inactive mark counts as not shown.
    /// </summary>
    static bool Shown(string mark) => GameObject.Find(mark + "(Clone)") != null;

    /// <summary>
    /// Shakes while the press is held, releases, and then waits 2.6 s for the win.
    /// </summary>
    const string Hold104AndShake = "down b; shake; up; wait 2.6";

    [Fact]
    public void Level104_ShakeWhileHoldingWins() => Game.AssertWon(Play(104, Hold104AndShake));

    [Fact]
    public void Level104_ShakeWithoutHoldingBreaksShowsWrongAndResets()
    {
        var p = Play(104, "shake");
        var anim = p.Get<Animator>("anim");
        // A shake with no press held sets the animator state to "break".
        Assert.Equal("break", anim.state);
        Run(p, "wait 1.6");
        // The wrong mark shows by 1.6 s. One second later the state is back to "initial" and the
        // mark is gone.
        Assert.True(Shown("wrong"));
        Run(p, "wait 1");
        Assert.Equal("initial", anim.state);
        Assert.False(Shown("wrong") || p.Won());
        // A held pointer that slides off the button lets go of it too.
        Run(p, "down b; move 540 1500 0.2; shake; up");
        Assert.Equal("break", anim.state);
        Run(p, "wait 2.6");
        // After the reset, a held shake still wins.
        Game.AssertWon(Run(p, Hold104AndShake));
    }

    // The hat's centre is at (290, 510): a half turn around it, then the hair in, then to the girl.
    [Fact]
    public void Level106_TurnHatDropHairBringHatToGirlWins() => Game.AssertWon(Play(106,
        "down 370 510; move 290 590 0.25; move 210 510 0.25; up;" +
        "down hair; move 290 510 0.5; up; down hatWithHair; move 540 1160 0.5; up; wait 2.1"));

    [Fact]
    public void Level106_HatCatchesHairOnlyUpsideDown()
    {
        var p = Play(106, "down hair; move 290 510 0.5; up");
        Assert.Null(GameObject.Find("hatWithHair"));
        // The half turn presses 80 px right of the hat's centre and drags over the top (290, 590)
        // to 80 px left of it. Only after the turn does dropped hair make hatWithHair.
        Run(p, "down 370 510; move 290 590 0.25; move 210 510 0.25; up");
        Assert.NotNull(GameObject.Find("hatWithHair"));
    }

    static string Place107(params int[] order)
    {
        var s = "";
        // numbers i is placed at x = 140 + 200 x order[i], at y 1260, so slot 0 is x 140 and slot
        // 4 is x 940.
        for (int i = 0; i < order.Length; i++) s += $"down numbers{i}; move {140 + 200 * order[i]} 1260; up;";
        return s + "wait 2.1";
    }

    [Theory]
    [InlineData(new[] { 0, 1, 2, 3, 4 })]
    [InlineData(new[] { 0, 3, 4, 1, 2 })]
    [InlineData(new[] { 0, 3, 2, 1, 4 })]
    [InlineData(new[] { 0, 1, 4, 3, 2 })]
    public void Level107_EachRightOrderWins(int[] order) => Game.AssertWon(Play(107, Place107(order)));

    [Fact]
    public void Level107_WrongOrderDoesNotWin()
    {
        var p = Play(107, Place107(0, 2, 1, 3, 4));
        Assert.False(Shown("correct") || p.Won());
        // With order 0, 2, 1, 3, 4, numbers2 goes to slot 1 (x 340) and stays there.
        Assert.Equal(new Vector3(340, 1260), p.Find("numbers2").transform.position);
    }

    [Fact]
    public void Level108_ShakeCountsOnlyUpsideDown()
    {
        var p = Play(108, "shake; wait 4.1");
        Assert.False(p.Won());
        // A shake counts only after the device is tilted upside down.
        Game.AssertWon(Run(p, "tilt portraitupsidedown; shake; wait 4.1"));
    }

    /// <summary>
    /// The trap is dragged to (540, 935) and released before the box is tapped.
    /// </summary>
    const string Trap109 = "down trap; move 540 935; up; tap box; wait 3";

    [Fact]
    public void Level109_TrapOnTheRabbitsWayWins() => Game.AssertWon(Play(109, Trap109));

    [Fact]
    public void Level109_RabbitReachingTheBoxShowsWrongAndResets()
    {
        var p = Play(109, "tap box; wait 3.1");
        Assert.True(Shown("wrong"));
        Run(p, "wait 1");
        // After the wrong mark and one more second, the rabbit is back at (840, 1360) with its
        // shadow active.
        Assert.Equal(new Vector3(840, 1360), p.Find("rabbit").transform.position);
        Assert.True(p.Find("rabbitShadow").activeSelf);
        Game.AssertWon(Run(p, Trap109));
    }

    [Fact]
    public void Level110_RubTwoSecondsWins() =>
        Game.AssertWon(Play(110, "down glass1Btn; move 840 960 1; move 240 960 1.2; up; wait 1.1"));

    [Fact]
    public void Level110_LettingGoRestartsTheRub()
    {
        // Letting go after 1 s restarts the count, so 1 s of the second press is not enough and
        // 1.2 s more is.
        var p = Play(110, "down glass1Btn; move 840 960 1; up; down glass1Btn; move 840 960 1");
        Assert.False(Shown("correct"));
        Run(p, "move 240 960 1.2");
        Assert.True(Shown("correct"));
    }

    /// <summary>
    /// Taps the boat and waits 1.1 s for it to cross. The trailing ';' lets the next command be
    /// appended.
    /// </summary>
    const string Cross = "tap boat; wait 1.1;";

    [Fact]
    public void Level112_FerryAllAcrossWins() => Game.AssertWon(Play(112,
        "tap sheep1;" + Cross + "tap sheep2;" + Cross + "tap wolf1;" + Cross + "tap sheep0;" + Cross +
        "tap marul1;" + Cross + "tap marul2;" + Cross + "tap sheep1;" + Cross + "tap sheep2; wait 1.1"));

    [Theory]
    [InlineData("tap wolf1", "marul1")]
    [InlineData("tap marul1", "sheep1")]
    [InlineData("tap sheep1;" + Cross + "tap sheep2;" + Cross + "tap wolf1;" + Cross + "tap wolf2", "sheep0")]
    [InlineData("tap sheep1;" + Cross + "tap sheep2;" + Cross + "tap marul1;" + Cross + "tap marul2", "marul0")]
    public void Level112_WrongPairLeftAloneShowsWrongAndResets(string commands, string markedAt)
    {
        var p = Game.Level(112);
        var at = Run(p, commands).Find(markedAt).transform.position;
        Assert.Equal(at, p.Find("wrong").transform.position);
        Run(p, "wait 1.1");
        Assert.False(Shown("wrong"));
        foreach (var item in new[] { "sheep1", "marul1", "wolf1" }) Assert.True(p.Find(item).activeInHierarchy);
        Assert.Equal(p.Find("boatPosRight").transform.position, p.Find("boat").transform.position);
    }

    /// <summary>
    /// Taps btn three times, 1 s apart, and moves the plate to x 840 before the third tap.
    /// </summary>
    const string Catch113 = "tap btn; wait 1; tap btn; wait 1; down plate; move 840 960; up; tap btn; wait 1.6";

    // The caught apple must not go on to fail the level.
    static void AssertCaught(Player p)
    {
        Assert.True(Shown("correct"));
        Assert.False(Shown("wrong"));
        Game.AssertWon(Run(p, "wait 1"));
    }

    [Fact]
    public void Level113_PlateUnderTheThirdAppleWins() => AssertCaught(Play(113, Catch113));

    [Fact]
    public void Level113_MissingTheAppleShowsWrongAndResets()
    {
        var p = Play(113, "down plate; move 840 960; up");
        var plate = p.Find("plate").transform;
        // A plate moved before any tap snaps back to (540, 310).
        Assert.Equal(new Vector3(540, 310), plate.position);
        Run(p, "tap btn; wait 1; tap btn; wait 1; tap btn; wait 1.6");
        Assert.True(Shown("wrong"));
        Run(p, "wait 1");
        // After the failure apple3 is back at (840, 1560), and the catch still wins.
        Assert.Equal(new Vector3(840, 1560), p.Find("apple3").transform.position);
        AssertCaught(Run(p, Catch113));
    }
}
