/*
 * Checks rules that the jobs rely on. The warning light stays on while any organ is out of its
 * calm range. A chew past the stomach's top forces a big fart. Low mood sends the dialogue down
 * the killer branch. A kill started by a dialogue line or by a spit in the face neither passes
 * through other boss lines nor hides or shows the boss.
 */
using Xunit;
using static Play;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void WarningLightsStayOnUntilEveryOrganIsCalmAndAChewPastTheTopForcesAFart()
    {
        Play play = Started();
        play.Look(25, -10);
        // Five chews fill the stomach to its top sprite, and the light stays on.
        play.Press("ajajajajaj");
        Assert.Equal("stomacsAndEmptyMouth[5]", SpriteOf("Stomach"));
        play.Wait(0.1f);
        Assert.NotEqual("lights[0]", SpriteOf("Warning light 1"));

        play.KeepAlive = false;
        play.Wait(9);
        Assert.Equal("hearts[1]", SpriteOf("Heart"));
        // Even with the heart pumped back to hearts[3], the full stomach keeps the light on.
        play.Press("pp");
        Assert.Equal("hearts[3]", SpriteOf("Heart"));
        play.Wait(0.1f);
        Assert.NotEqual("lights[0]", SpriteOf("Warning light 1"));

        Assert.DoesNotContain("AudioManager: bigFart", play.Output);
        // A sixth chew goes past the top and forces the big fart. Only then does every organ calm
        // and the light go off.
        play.Press("aj");
        Assert.Contains("AudioManager: bigFart", play.Output);
        Assert.Equal("stomacsAndEmptyMouth[0]", SpriteOf("Stomach"));
        play.Wait(0.1f);
        Assert.Equal("lights[0]", SpriteOf("Warning light 1"));
    }

    [Fact]
    public void BadMoodTakesTheKillerBranchAndTheEndTicksNoSurvival()
    {
        Play play = Started();
        // Twelve kicks leave mood at 40, low enough for the dialogue to end in the killer line.
        play.Press(new string('e', 12));
        play.Walk();
        Assert.Contains("Boss says: You were never leaving.", play.Output);
        Assert.DoesNotContain("Boss says: You may leave alive.", play.Output);
        Assert.Contains("AudioManager: slash", play.Output);
        Assert.True(Get<UnityEngine.Animator>("Boss").enabled);
        Assert.True(EndScreenShown);
        Assert.False(Done(OBJECTIVE.GET_OUT_ALIVE));
    }

    [Fact]
    public void KillSequenceKeepsTheBossAndTheTextWhenADialogueLineOrASpitInTheFaceStartsIt()
    {
        Play play = Started();
        // Fifteen kicks leave mood at 25. A w at the NO node brings "Enough.", and the kill then
        // skips the dialogue's own reply.
        play.Press(new string('e', 15));
        play.Walk("NO");
        play.Press("w");
        play.Wait(0.1f);
        Assert.Equal("Enough.", Says);
        play.Until(() => EndScreenShown, 30);
        Assert.DoesNotContain("Boss says: Honest. And foolish.", play.Output);

        play = Started();
        // Eighteen kicks leave 10 mood, and a spit in the boss's face after a drinking round
        // starts the kill while he stays on screen.
        play.Press(new string('e', 18));
        play.Look(25, 20);
        play.Press("a");
        play.Until(() => !Here, 5);
        play.Until(() => Here, 20);
        play.Press("l");
        play.Wait(0.1f);
        Assert.Equal("Enough.", Says);
        Assert.Equal("faces[3]", SpriteOf("Boss"));
        play.Until(() => EndScreenShown, 30);
        Assert.DoesNotContain("Boss: hidden", play.Output);
        Assert.DoesNotContain("Boss: shown", play.Output);
    }
}
