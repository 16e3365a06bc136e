using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The start: it does the engine's part for the game's scripts. It builds the scenes (Scenes), runs the frames and
/// takes typed commands from standard input, one a line: click, toggle, touch, leave, move, wait, send, show, quit.
/// </summary>
public static class Program
{
    static void Main()
    {
        Start();
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null && line != "quit")
        {
            try { Command(line); }
            catch (Exception e) { Console.WriteLine(e.Message); }
        }
        PlayerPrefs.Save();
    }

    /// <summary>Starts the game afresh: loads scene 0 and runs its first frame.</summary>
    public static void Start()
    {
        Host.Reset();
        Host.scenes = Scenes.names;
        Host.build = Scenes.Build;
        Scenes.mixer = new AudioMixer();
        Host.Load(0);
        Host.Run(1);
    }

    /// <summary>Does one typed command, then runs two frames, as the engine goes on between taps: the one that takes
    /// it, and the first of a scene that it loads.</summary>
    public static void Command(string line)
    {
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (word[0])
        {
            case "click": Click(word[1]); break;
            case "toggle":
                Toggle toggle = Find(word[1]).GetComponent<Toggle>();
                if (toggle.interactable) toggle.isOn = word[2] == "on";
                break;
            case "touch": Contact(word[1], "Enter"); break;
            case "leave": Contact(word[1], "Exit"); break;
            case "move": Find(word[1]).transform.position = new Vector3(Number(word[2]), Number(word[3]), Number(word[4])); break;
            case "wait": Host.Run((int)Math.Round(Number(word[1]) / Time.fixedDeltaTime)); return;
            case "send": Find(word[1]).SendMessage(word[2]); break;
            case "show": Show(); return;
            default: Console.WriteLine("unknown command: " + line); return;
        }
        Host.Run(2);
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    // Presses the active button of that name, or the one whose text it is.
    static void Click(string name)
    {
        var objects = Host.Objects();
        Button button = objects.Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.gameObject.name == name)
            ?? objects.Where(g => g.GetComponent<Text>()?.text == name)
                .Select(g => g.transform.parent?.GetComponent<Button>()).FirstOrDefault(b => b != null)
            ?? throw new ArgumentException("no active button " + name);
        if (button.interactable) button.onClick.Invoke();
        else Console.WriteLine(name + " is not interactable");
    }

    // The ball's contact with NAME begins or ends; both sides get the message with the other.
    static void Contact(string name, string phase)
    {
        GameObject ball = Find("Ball"), other = Find(name);
        Collider trigger = other.GetComponent<Collider>();
        if (trigger != null && trigger.isTrigger)
        {
            other.SendMessage("OnTrigger" + phase, ball.GetComponent<Collider>());
            ball.SendMessage("OnTrigger" + phase, trigger);
        }
        else
        {
            other.SendMessage("OnCollision" + phase, new Collision(ball));
            ball.SendMessage("OnCollision" + phase, new Collision(other));
        }
    }

    static void Show()
    {
        Console.WriteLine("scene " + Host.scenes[Application.loadedLevel] + ", time scale " + Time.timeScale);
        foreach (GameObject g in Host.Objects())
        {
            string line = "  ";
            for (Transform p = g.transform.parent; p != null; p = p.parent) line += "  ";
            line += g.name + " " + g.transform.position;
            Text text = g.GetComponent<Text>();
            Toggle toggle = g.GetComponent<Toggle>();
            Button button = g.GetComponent<Button>();
            AudioSource audio = g.GetComponent<AudioSource>();
            if (text != null) line += " text \"" + text.text.Replace("\n", " / ") + "\"";
            if (toggle != null) line += " toggle " + (toggle.isOn ? "on" : "off") + (toggle.interactable ? "" : ", locked");
            if (button != null && !button.interactable) line += " not interactable";
            if (audio != null)
                line += " audio " + audio.clip?.name + " pitch " + audio.pitch.ToString("0.00", CultureInfo.InvariantCulture)
                    + (audio.isPlaying ? " playing" : " silent");
            Console.WriteLine(line);
        }
        foreach (string name in new[] { "sfxVol", "playerVol", "musicVol" })
            if (Scenes.mixer.GetFloat(name, out float value)) Console.WriteLine("mixer " + name + " " + value + " dB");
        PlayerPrefs.Save();
        Console.WriteLine("PlayerPrefs: " + string.Join(", ", File.ReadAllLines(PlayerPrefs.path)));
    }
}
