/*
 * Plays each job of the game through Play. Most tests start from Started, which fills the heart
 * and keeps the player alive. A test then feeds keys one frame at a time and waits in 20 ms
 * frames. It checks sprite names, the boss's lines, mood, camera angles and the sounds logged to
 * Output. Play finds scene objects by name through static lookups and redirects the console, and
 * the assembly disables test parallelisation, so each test builds its own Play before it checks
 * anything.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Play;

/// <summary>One test a job of the game, played from its keys.</summary>
public class JobTests
{
    [Fact]
    public void HeartTutorialStartsTheGame()
    {
        // A bare Play has loaded the scene and run one frame with KeepAlive off, so nothing pumps
        // the heart unless the test presses p.
        Play play = new Play();
        Assert.Equal("tutoButtons[0]", SpriteOf("heartButton"));
        // Three pumps are not enough: two seconds later the camera is still off and the boss has
        // said nothing.
        play.Press("ppp");
        play.Wait(2);
        Assert.False(Get<Camera>("Camera").enabled);
        Assert.Equal("", Says);

        // The fourth pump turns on the camera and its light, which is why Started presses "pppp".
        play.Press("p");
        Assert.True(Get<Camera>("Camera").enabled);
        Assert.True(Get<Light>("Camera").enabled);
        Assert.False(Get<Light>("Warning light 1").enabled);
        // Yaw stays at 0 here, so the view does not turn yet. After 1.1 s the warning light and
        // the first line appear, and the same key then turns the view by one step.
        play.Press("d");
        Assert.Equal(0, Yaw);

        play.Wait(1.1f);
        Assert.True(Get<Light>("Warning light 1").enabled);
        Assert.Equal("Ah, my guest is awake.", Says);
        play.Press("d");
        Assert.Equal(1, Yaw, 2);
    }

    [Fact]
    public void DialogueWalksToItsEndWithTheAnswers()
    {
        Play play = Started();
        Assert.Equal("Ah, my guest is awake.", Says);
        // The first line stays between 2 and 2.3 s after it appears: 100 frames leave it in place,
        // and 15 more bring the next line.
        play.Wait(2);
        Assert.Equal("Ah, my guest is awake.", Says);
        play.Wait(0.3f);
        Assert.Equal("Welcome to my table.", Says);

        // Mood is untouched, so answering every node in Script order takes the branch that lets
        // the guest leave and never reaches the killer line.
        play.Walk();
        Assert.Contains("Boss says: I hoped you would say so.", play.Output);
        Assert.Contains("Boss says: A fine piece, is it not?", play.Output);
        Assert.Contains("Boss says: You may leave alive.", play.Output);
        Assert.DoesNotContain("Boss says: You were never leaving.", play.Output);
        Assert.Contains("arrowUpButton: tutoButtons[0]", play.Output);
        Assert.Equal("buttons[0]", SpriteOf("arrowUpButton"));
        // End-screen sprites are named by the objective's number, check[n] or uncheck[n], as the
        // loop in EndScreenShowsTheObjectivesAndRStartsAgain also relies on.
        Assert.True(Done(OBJECTIVE.BOSS_IDENTITY));
        Assert.True(Done(OBJECTIVE.GET_OUT_ALIVE));
        Assert.True(EndScreenShown);
        Assert.Equal("check[1]", SpriteOf("End screen GET_OUT_ALIVE"));
    }

    [Fact]
    public void HeartLosesALevelEveryThreeSecondsAndRaisesTheAlarmLow()
    {
        Play play = Started();
        // With KeepAlive off, no pump reaches the heart, so it falls on its own.
        play.KeepAlive = false;
        play.Wait(2);
        Assert.Equal("hearts[3]", SpriteOf("Heart"));
        Assert.Equal("lights[0]", SpriteOf("Warning light 1"));

        // Six more seconds take the heart two levels lower, from hearts[3] to hearts[1]. At that
        // level the alarm light, one of the worried asides and a mood drop of 5 appear.
        play.Wait(6);
        Assert.Equal("hearts[1]", SpriteOf("Heart"));
        Assert.Equal("lights[1]", SpriteOf("Warning light 1"));
        Assert.Contains(Aside, new[] { "What is wrong with you?", "Are you feeling well?", "You look strange." });
        Assert.Equal(95, Mood);

        // Mood keeps falling by 5 while the heart stays low, and the alarm sound repeats: more
        // than five pieces means at least five alarms.
        play.Wait(5.1f);
        Assert.Equal(90, Mood);
        Assert.True(play.Output.Split("AudioManager: alarm").Length > 5);

        // Two pumps lift the heart back up, and one frame-batch later the warning light is calm
        // again.
        play.Press("pp");
        Assert.Equal("hearts[2]", SpriteOf("Heart"));
        play.Wait(0.1f);
        Assert.Equal("lights[0]", SpriteOf("Warning light 1"));
    }

    [Fact]
    public void LungsStepEveryTwoSecondsOnceTheirTutorialUnlocksThem()
    {
        Play play = Started();
        // Before its tutorial, o does not move the lungs.
        play.Press("o");
        play.Wait(3);
        Assert.Equal("lungs[2]", SpriteOf("Lungs"));

        // Walk stops at the LUNGS node without answering it. KeepAlive breathed only once the
        // lungs were unlocked, so switching it off now leaves the lungs to fall.
        play.Walk("LUNGS");
        play.KeepAlive = false;
        play.Wait(2);
        Assert.Equal("lungs[3]", SpriteOf("Lungs"));
        // This o answers the node and exhales, moving the lungs back one step without an alarm.
        play.Press("o");
        Assert.Equal("lungs[2]", SpriteOf("Lungs"));
        Assert.Contains("AudioManager: exhale", play.Output);
        Assert.DoesNotContain("AudioManager: alarm", play.Output);

        // In 4.1 s the lungs fall two steps, to lungs[0], where the alarm sounds.
        play.Wait(4.1f);
        Assert.Equal("lungs[0]", SpriteOf("Lungs"));
        Assert.Contains("AudioManager: alarm", play.Output);
    }

    [Fact]
    public void ViewBlursEveryTenSecondsUntilABlink()
    {
        Play play = Started();
        BlurOptimized blur = Get<BlurOptimized>("Camera");
        Assert.False(blur.enabled);
        // Blur switches on at 10 s with size 0, grows to 2 by 30 s, and stays at 2 through 40 s.
        play.Wait(10);
        Assert.True(blur.enabled);
        Assert.Equal(0, blur.blurSize);
        play.Wait(20);
        Assert.Equal(2, blur.blurSize);
        play.Wait(10);
        Assert.Equal(2, blur.blurSize);

        // A blink clears the blur at once.
        play.Press("i");
        Assert.False(blur.enabled);
        Assert.Contains("AudioManager: blink", play.Output);
    }

    [Fact]
    public void LookingAroundAnswersOnlyWhatTheBossAsks()
    {
        Play play = Started();
        play.Until(() => Asks("LOOK_TUTO"), 10);
        // Turning to the plate and pressing w does not answer the look tutorial.
        play.Look(25, -10);
        play.Press("w");
        play.Wait(0.5f);
        Assert.True(Asks("LOOK_TUTO"));

        // Look waits for the camera lock to lift, then turns one degree per key; reaching (10, 0)
        // answers the node.
        play.Look(10, 0);
        Assert.Contains("ANSWER LOOK_TUTO OK", play.Output);
        play.Wait(0.1f);
        Assert.Equal("Enough. Eyes on me.", Says);
        // About 1.5 s after the boss's order, the view has been brought back to 0,0.
        play.Wait(1.5f);
        Assert.Equal(0, Pitch, 2);
        Assert.Equal(0, Yaw, 2);

        // Forty one-degree steps upward stop at a pitch of -30.
        play.Press(new string('z', 40));
        Assert.Equal(-30, Pitch, 2);
    }

    [Fact]
    public void EatingAndDrinkingWithTheBoss()
    {
        Play play = Started();
        // The plate is at pitch 25, yaw -10, the same spot the dialogue's LOOK_PLATE answer uses;
        // a takes food from it.
        play.Look(25, -10);
        play.Press("a");
        Assert.Equal("stomacsAndFood[0]", SpriteOf("Stomach"));
        Assert.Contains("AudioManager: eat", play.Output);
        play.Press("j");

        // Pitch 25, yaw 20 is where a drinking with the boss starts, shown by the drink sprite,
        // the toast and the boss's face.
        play.Look(25, 20);
        play.Press("a");
        Assert.Equal("stomacsAndDrink[1]", SpriteOf("Stomach"));
        play.Wait(0.1f);
        Assert.Equal("Cheers!", Says);
        Assert.Contains("AudioManager: tchin", play.Output);
        play.Wait(1);
        Assert.Equal("faces[9]", SpriteOf("Boss"));
        Assert.Contains("AudioManager: drink", play.Output);
    }

    [Fact]
    public void ChewFartAndSpit()
    {
        Play play = Started();
        play.Look(25, -10);
        // a then j puts food in the mouth and chews it, which fills the stomach one step.
        play.Press("aj");
        Assert.Equal("stomacsAndEmptyMouth[1]", SpriteOf("Stomach"));
        Assert.Contains("AudioManager: chew", play.Output);
        // A fart from one chew is a little one and costs 5 mood.
        play.Press("k");
        Assert.Equal("stomacsAndEmptyMouth[0]", SpriteOf("Stomach"));
        Assert.Contains("AudioManager: littleFart", play.Output);
        Assert.Equal(95, Mood);

        // Two more chews before the fart give a medium one with a disgusted aside, costing 10 mood
        // (95 to 85).
        play.Press("ajajk");
        Assert.Contains("AudioManager: mediumFart", play.Output);
        Assert.Contains(Aside, new[] { "Disgusting!", "Have you no manners?", "Ugh. Animal." });
        Assert.Equal(85, Mood);

        // Spitting food costs 20 mood (85 to 65), and spitting with an empty mouth costs 5 (65 to
        // 60).
        play.Press("al");
        Assert.Equal("stomacsAndEmptyMouth[0]", SpriteOf("Stomach"));
        Assert.Contains("AudioManager: spitFood", play.Output);
        Assert.Equal(65, Mood);
        play.Press("l");
        // The newline keeps this check from matching "spitFood".
        Assert.Contains("AudioManager: spit\n", play.Output);
        Assert.Equal(60, Mood);
    }

    [Fact]
    public void KickUnderTheTable()
    {
        Play play = Started();
        // One kick draws a pained aside and costs 5 mood.
        play.Press("e");
        Assert.Contains("AudioManager: kick", play.Output);
        Assert.Contains(Aside, new[] { "Ouch! My leg!", "Did you just kick me?", "Keep your feet still." });
        Assert.Equal(95, Mood);
    }

    [Fact]
    public void NotesPlayFromTheirKeys()
    {
        Play play = Started();
        // The keys r, t, y, u, f, g, h play the notes Do to Si in that order.
        play.Press("rtyufgh");
        foreach (string note in new[] { "Do", "Re", "Mi", "Fa", "Sol", "La", "Si" })
            Assert.Contains("AudioManager: note" + note, play.Output);
    }

    [Fact]
    public void DangerFiresTheLaserAndEndsTheGame()
    {
        Play play = Started();
        // m sets off the laser about 0.6 s later and the boss's face changes. The end screen comes
        // only some seconds after that.
        play.Press("m");
        play.Wait(0.6f);
        Assert.Contains("AudioManager: laser", play.Output);
        play.Wait(0.5f);
        Assert.Equal("faces[25]", SpriteOf("Boss"));
        Assert.False(EndScreenShown);
        play.Wait(3);
        Assert.True(EndScreenShown);
    }

    [Fact]
    public void ThreeFartsOpenTheWindowThatLocatesTheHeadquarters()
    {
        Play play = Started();
        play.Look(25, -10);
        // Two farts (chew then k, twice) leave the window shut.
        play.Press("ajkajk");
        play.Wait(1);
        Assert.Equal("window", SpriteOf("Window"));
        // The third fart opens the window within 10 s.
        play.Press("ajk");
        play.Until(() => SpriteOf("Window") == "windowOpenedSprite", 10);
        Assert.Equal("Some fresh air, better.", Says);
        Assert.False(Done(OBJECTIVE.LOCATE_QG));

        // The headquarters objective ticks only when the view turns to pitch -25, yaw 10 after the
        // window is open.
        play.Look(-25, 10);
        Assert.True(Done(OBJECTIVE.LOCATE_QG));
        play.Wait(0.1f);
        Assert.Equal("check[0]", SpriteOf("Checklist LOCATE_QG"));
    }

    [Fact]
    public void FourDrinksWithTheBossTickTheTriadPlan()
    {
        Play play = Started();
        // Each round drinks with the boss, waits up to 5 s for him to leave and up to 20 s for him
        // to return, then chews. The objective is checked before each round, so it must tick only
        // after the fourth.
        for (int i = 0; i < 4; i++)
        {
            Assert.False(Done(OBJECTIVE.TRIAD_PLAN));
            play.Look(25, 20);
            play.Press("a");
            play.Until(() => !Here, 5);
            play.Until(() => Here, 20);
            play.Press("j");
        }
        Assert.Contains("Boss says: The Triad comes tonight.", play.Output);
        Assert.True(Done(OBJECTIVE.TRIAD_PLAN));
        Assert.Equal("check[3]", SpriteOf("Checklist TRIAD_PLAN"));
    }

    [Fact]
    public void DiamondIsStolenOnlyWhileTheBossWashesHisFace()
    {
        Play play = Started();
        // Reaching for the painting while the boss sits at the table earns a warning and steals
        // nothing.
        play.Look(-20, 25);
        play.Press("a");
        Assert.Equal("Don't touch that!", Aside);
        play.Wait(2.5f);
        Assert.False(Done(OBJECTIVE.STEAL_DIAMOND));

        play.Look(25, 20);
        play.Press("a");
        play.Until(() => !Here, 5);
        play.Until(() => Here, 20);
        // A spit right after a drinking round sends the boss off to wash his face, and the diamond
        // can be taken while he is away.
        play.Press("l");
        play.Until(() => !Here, 5);
        Assert.Equal("My face! I must wash.", Says);
        Assert.Equal("faces[22]", SpriteOf("Boss"));
        play.Look(-20, 25);
        play.Press("a");
        play.Wait(2.1f);
        Assert.Contains("Painting: safeEmpty", play.Output);
        Assert.True(Done(OBJECTIVE.STEAL_DIAMOND));
        Assert.Equal("check[4]", SpriteOf("Checklist STEAL_DIAMOND"));
    }

    [Fact]
    public void MoodAtZeroPlaysTheKillSequence()
    {
        Play play = Started();
        // At 5 per kick, nineteen kicks take mood from 100 to 5 without ending anything; the
        // twentieth reaches 0 and starts the kill.
        play.Press(new string('e', 19));
        Assert.DoesNotContain("Boss says: Enough.", play.Output);
        play.Press("e");
        play.Wait(0.1f);
        Assert.Equal("Enough.", Says);
        play.Until(() => EndScreenShown, 30);
        Assert.Contains("Boss says: Clean up this mess.", play.Output);
        Assert.Contains("AudioManager: slash", play.Output);
        // The kill ticks BOSS_IDENTITY but leaves GET_OUT_ALIVE unticked.
        Assert.Equal("check[2]", SpriteOf("End screen BOSS_IDENTITY"));
        Assert.Equal("uncheck[1]", SpriteOf("End screen GET_OUT_ALIVE"));
    }

    [Fact]
    public void EndScreenShowsTheObjectivesAndRStartsAgain()
    {
        Play play = Started();
        // The laser ending comes with no objective done, so all five end-screen sprites read
        // uncheck.
        play.Press("m");
        play.Until(() => EndScreenShown, 5);
        for (int i = 0; i < 5; i++)
            Assert.Equal("uncheck[" + i + "]", SpriteOf("End screen " + (OBJECTIVE)i));
        GameManager first = GameManager.Instance;

        // KeepAlive is switched off so that no pump goes into the freshly loaded scene.
        play.KeepAlive = false;
        play.Press("r");
        play.Wait(0.1f);
        Assert.False(EndScreenShown);
        // r reloads the game: a new GameManager, the heart empty, the heart tutorial back and the
        // camera off, as at the start.
        Assert.NotSame(first, GameManager.Instance);
        Assert.Equal("hearts[0]", SpriteOf("Heart"));
        Assert.Equal("tutoButtons[0]", SpriteOf("heartButton"));
        Assert.False(Get<Camera>("Camera").enabled);
    }
}
