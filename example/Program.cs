// The engine's part at a terminal: loads the dinner scene, runs about 50 frames a second with the
// clock's deltaTime, and hands each typed key to Input, one key a frame. As the renderer's part it
// tells, when it changes, what the camera has in sight.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public static class Program
{
    public static void Main()
    {
        ConcurrentQueue<KeyCode> typed = new ConcurrentQueue<KeyCode>();
        new Thread(() => Read(typed)) { IsBackground = true }.Start();
        Scene.Load();
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        string view = null;
        while (true)
        {
            Thread.Sleep(20);
            double now = clock.Elapsed.TotalSeconds;
            KeyCode key;
            Engine.Frame((float)(now - last), typed.TryDequeue(out key) ? new[] { key } : new KeyCode[0]);
            last = now;
            view = ShowView(view);
        }
    }

    /// <summary>At a terminal a key counts without Enter; piped in, each character is a key.</summary>
    private static void Read(ConcurrentQueue<KeyCode> typed)
    {
        while (true)
        {
            int c = Console.IsInputRedirected ? Console.In.Read() : Console.ReadKey(true).KeyChar;
            if (c < 0)
                return;
            c = char.ToLowerInvariant((char)c);
            if (c >= 'a' && c <= 'z')
                typed.Enqueue((KeyCode)c);
        }
    }

    private static string ShowView(string last)
    {
        GameObject cam = GameObject.Find("Camera");
        if (cam == null || !cam.GetComponent<Camera>().enabled)
            return last;
        Vector3 angles = cam.transform.rotation.eulerAngles;
        RaycastHit hit;
        string sight = Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 50, 1 << Scene.InterractibleLayer) ? hit.collider.name : "nothing";
        BlurOptimized blur = cam.GetComponent<BlurOptimized>();
        string view = string.Format("View: {0} in sight (pitch {1}, yaw {2}){3}", sight, Step(angles.x), Step(angles.y),
            blur.enabled ? ", blurred " + (blur.blurSize + 1) : string.Empty);
        if (view != last)
            Console.WriteLine(view);
        return view;
    }

    /// <summary>An angle in -180..180, to the nearest 5 degrees.</summary>
    private static int Step(float angle)
    {
        return (int)Math.Round((angle > 180 ? angle - 360 : angle) / 5) * 5;
    }
}
