using System;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the scene as the example does and plays it through the engine stand-in's frame call, 50
/// frames a second, one key a frame; what the game writes to the console is kept in Output.
/// </summary>
public class Play
{
    private const float Dt = 0.02f;
    private readonly StringWriter output = new StringWriter();
    private int frames;
    private int lastVital;
    private bool pumpNext;

    /// <summary>When set, the player pumps the heart and, once the lungs are unlocked, breathes, each every 1.5 s.</summary>
    public bool KeepAlive;

    /// <summary>The answers that walk the dialogue, in its order.</summary>
    private static readonly (string comment, Action<Play> act)[] Script =
    {
        ("LOOK_TUTO", p => p.Press("dddddddddd")),
        ("LOOK_PLATE", p => p.Look(25, -10)),
        ("FOOD_IN_MOUTH", p => p.Press("a")),
        ("CHEW", p => p.Press("j")),
        ("SPIT", p => p.Press("l")),
        ("LUNGS", p => p.Press("o")),
        ("NO", p => p.Press("x")),
        ("SMILE", p => p.Press("c")),
        ("LOOK_PAINTING", p => p.Look(-20, -25)),
    };

    public Play()
    {
        Console.SetOut(output);
        Scene.Load();
        Frame();
    }

    public string Output { get { return output.ToString(); } }

    /// <summary>Fills the heart, so that the boss starts talking, and keeps the player alive.</summary>
    public static Play Started()
    {
        Play play = new Play();
        play.Press("pppp");
        play.Wait(1.1f);
        play.KeepAlive = true;
        return play;
    }

    public void Press(string keys)
    {
        foreach (char c in keys)
            Frame((KeyCode)c);
    }

    public void Wait(float seconds)
    {
        Until(() => false, seconds);
    }

    public void Until(Func<bool> done, float seconds)
    {
        int end = frames + (int)Math.Round(seconds / Dt);
        while (frames < end && !done())
            Frame();
    }

    /// <summary>Turns the view to these angles, on the diagonal first.</summary>
    public void Look(int pitch, int yaw)
    {
        Until(() => !Field<bool>(Get<CameraController>("Camera"), "lockCameraMouvement"), 5);
        int p = (int)Math.Round(Pitch), y = (int)Math.Round(Yaw);
        StringBuilder keys = new StringBuilder();
        while (p != pitch || y != yaw)
        {
            if (p != pitch)
                keys.Append(p < pitch ? 's' : 'z');
            p += Math.Sign(pitch - p);
            if (y != yaw)
                keys.Append(y < yaw ? 'd' : 'q');
            y += Math.Sign(yaw - y);
        }
        Press(keys.ToString());
    }

    /// <summary>Answers each player node of the dialogue in turn, up to the one that asks for until.</summary>
    public void Walk(string until = null)
    {
        foreach ((string comment, Action<Play> act) in Script)
        {
            Until(() => Asks(comment), 60);
            Assert.True(Asks(comment), "the dialogue does not ask for " + comment);
            if (comment == until)
                return;
            act(this);
        }
        Until(() => EndScreenShown, 60);
    }

    private void Frame(params KeyCode[] keys)
    {
        if (KeepAlive && frames - lastVital >= 37)
        {
            lastVital = frames;
            pumpNext = !pumpNext;
            if (pumpNext)
                Step(KeyCode.P);
            else if (!Field<bool>(Get<LungsController>("Lungs"), "locked"))
                Step(KeyCode.O);
        }
        Step(keys);
    }

    private void Step(params KeyCode[] keys)
    {
        frames++;
        Engine.Frame(Dt, keys);
    }

    public static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    public static string SpriteOf(string name) { return Get<SpriteRenderer>(name).sprite.name; }

    public static string Says { get { return Get<Text>("Boss says").text; } }

    public static string Aside { get { return Get<Text>("Boss aside").text; } }

    public static EnemyController Boss { get { return Get<EnemyController>("Boss"); } }

    public static int Mood { get { return Field<int>(Boss, "mood"); } }

    public static bool Here { get { return Field<bool>(Boss, "isHere"); } }

    public static bool Done(OBJECTIVE objective) { return ObjectiveManager.Instance.GetObjective((int)objective); }

    public static bool EndScreenShown { get { return GameObject.Find("EndScreen") != null; } }

    public static bool Asks(string comment)
    {
        VIDE_Data.NodeData node = Boss.dialogue.nodeData;
        return node.currentIsPlayer && Array.IndexOf(node.playerComments, comment) >= 0;
    }

    public static float Pitch { get { return Signed(Get<Transform>("Camera").rotation.eulerAngles.x); } }

    public static float Yaw { get { return Signed(Get<Transform>("Camera").rotation.eulerAngles.y); } }

    private static float Signed(float angle) { return angle > 180 ? angle - 360 : angle; }
}
