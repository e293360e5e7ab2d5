// The engine's part at play time: starts the Logo scene and plays the player's input, one command a
// line, running the frames and reporting the physics contacts that the stand-in engine does not find.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Player
{
    public Player()
    {
        Scenes.Register();
        EngineHost.Load("Logo");
    }

    public void Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        System.Console.WriteLine("> " + line.Trim());
        switch (words[0])
        {
            case "wait": Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
            case "key": EngineHost.PressKey(KeyCode.Escape); Frame(); break;
            case "click": Frame(() => EngineHost.SendToAll(words[1])); break;
            case "press": Frame(() => EngineHost.SendToAll(words[1] == "left" ? "OnPressLeft" : "OnPressRight")); break;
            case "release": Frame(() => EngineHost.SendToAll(words[1] == "left" ? "OnReleaseLeft" : "OnReleaseRight")); break;
            case "touch": Touch(GameObject.Find(words[1]), GameObject.Find(words[2]), words); break;
            case "throw": Throw(int.Parse(words[1])); break;
            case "focus": EngineHost.Focus(words[1] == "on"); break;
            case "quit": EngineHost.Quit(); break;
            case "show": Show(); break;
            default: System.Console.WriteLine("unknown command: " + words[0]); break;
        }
    }

    /// <summary>A frame, with the player's taps and contacts (if any) given as the engine gives input.</summary>
    void Frame(Action input = null)
    {
        EngineHost.Frame(() =>
        {
            if (input != null) input();
            ReportContacts();
        });
    }

    // The watched colliders meet when they come within half a unit, and part when they move apart.
    readonly HashSet<Collider[]> touching = new HashSet<Collider[]>();

    void ReportContacts()
    {
        foreach (Collider[] pair in Scenes.watched.Where(p => p[0] && p[1]).ToList())
        {
            bool near = Vector3.Distance(pair[0].transform.position, pair[1].transform.position) < 0.5f;
            if (near == touching.Contains(pair)) continue;
            if (near) touching.Add(pair); else touching.Remove(pair);
            Touch(pair[0], pair[1], near);
        }
    }

    public void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / EngineHost.FrameTime) && !EngineHost.hasQuit; i++) Frame();
    }

    /// <summary>Two colliders meet (or part): triggers get OnTriggerEnter/Exit, solid ones OnCollisionEnter.</summary>
    static void Touch(Collider a, Collider b, bool enter)
    {
        bool trigger = a.isTrigger || b.isTrigger;
        string message = trigger ? (enter ? "OnTriggerEnter" : "OnTriggerExit") : "OnCollisionEnter";
        if (!trigger && !enter) return;
        a.gameObject.SendMessage(message, trigger ? (object)b : new Collision(b));
        b.gameObject.SendMessage(message, trigger ? (object)a : new Collision(a));
    }

    void Touch(GameObject a, GameObject b, string[] words)
    {
        if (a == null || b == null) System.Console.WriteLine("nothing active is named " + (a == null ? words[1] : words[2]));
        else Frame(() => Touch(a.GetComponent<Collider>(), b.GetComponent<Collider>(), true));
    }

    /// <summary>Runs frames until the condition holds, a minute of game time at most.</summary>
    void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 3600 && !done() && !EngineHost.hasQuit; i++) Frame();
    }

    /// <summary>
    /// The ball rolls through the pin set: the set's trigger is entered, n standing pins tip over, the
    /// ball hits a pin, the trigger is left, and the ball rolls on past z 30.
    /// </summary>
    void Throw(int n)
    {
        CheckCollider checker = (CheckCollider)UnityEngine.Object.FindObjectOfType(typeof(CheckCollider));
        if (checker == null)
        {
            System.Console.WriteLine("no pin set here");
            return;
        }
        Transform ball = GameObject.Find("ball").transform;
        Collider ballCollider = ball.GetComponent<Collider>(), checkerCollider = checker.GetComponent<Collider>();
        float pinZ = checker.transform.position.z;
        RunUntil(() => ball.position.z >= pinZ - 1);
        Touch(ballCollider, checkerCollider, true);
        PinScript[] fallen = Enumerable.Range(0, 10).Select(i => checker.transform.parent.Find("Pin" + i).GetComponent<PinScript>())
            .Where(p => p.isLived).Take(n).ToArray();
        foreach (PinScript pin in fallen) pin.transform.rotation = Quaternion.Euler(90, 0, 0);
        if (fallen.Length > 0) Touch(ballCollider, fallen[0].GetComponent<Collider>(), true);
        RunUntil(() => ball.position.z >= pinZ + 1);
        Touch(ballCollider, checkerCollider, false);
        float lastZ = ball.position.z;
        RunUntil(() =>
        {
            bool passed = ball.position.z > 30 || ball.position.z < lastZ;
            lastZ = ball.position.z;
            return passed;
        });
    }

    /// <summary>Prints the scene's name, each active label with its text and each sprite the scripts switch.</summary>
    static void Show()
    {
        System.Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>())
            if (label.enabled && label.text.Trim() != "")
                System.Console.WriteLine("  " + label.name + ": " + label.text.Replace("\n", "\\n"));
        foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType(typeof(UISprite)).Cast<UISprite>())
            if (sprite.enabled)
                System.Console.WriteLine("  " + sprite.name + " [" + sprite.spriteName + "]");
    }
}
