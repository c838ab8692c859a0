// Stand-in for the Unity player: the console plays the screen and the touch screen. It opens the
// first scene, lets the loading turn run, then reads one command a line and prints the status.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    const string Commands = "commands: up, down, left, right, swipe DX DY, mouse X Y, tap X Y Z, add, block-left, block-right, rotate, music, wait S, look, exit";

    public static void Main()
    {
        Boot();
        Console.WriteLine("Scene \"" + Engine.scene + "\" loaded at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
        Console.WriteLine(Status());
        string line;
        while (!Engine.ended && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Do(line));
        }
        if (!Engine.ended)
        {
            Console.WriteLine(Do("exit"));
        }
    }

    /// <summary>
    /// Opens the first scene and runs frames until "Sc" is loaded and has had its first frame.
    /// </summary>
    public static void Boot()
    {
        Scenes.Load();
        while (Engine.scene != "Sc")
        {
            Engine.Frame();
        }
        Engine.Frame();
    }

    /// <summary>
    /// Carries out one command and returns what the screen shows after it.
    /// </summary>
    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameControl control = GameControl.controlRef;
        InGame inGame = control.inGame;
        CubeLoader loader = control.controlRefLoader;
        string said = null;
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "up":
                case "down":
                case "left":
                case "right":
                    Input.keys.Add(words[0]);
                    Engine.Frame();
                    Input.keys.Clear();
                    break;
                case "swipe":
                    Vector3 centre = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
                    Vector3 end = centre + new Vector3(Number(words, 1), Number(words, 2), 0);
                    Input.mousePosition = centre;
                    Input.pressed = true;
                    Engine.Frame();
                    Input.pressed = false;
                    Input.mousePosition = end;
                    Input.released = true;
                    Engine.Frame();
                    Input.released = false;
                    break;
                case "mouse":
                    Input.mousePosition = new Vector3(Number(words, 1), Number(words, 2), 0);
                    Engine.Frame();
                    break;
                case "tap":
                    said = Tap(new Vector3(Number(words, 1), Number(words, 2), Number(words, 3)));
                    Engine.Frame();
                    break;
                case "add":
                    said = Press("Add Block", loader.addBlock);
                    break;
                case "block-left":
                    said = Press("Left", loader.leftBlock);
                    break;
                case "block-right":
                    said = Press("Right", loader.rightBlock);
                    break;
                case "rotate":
                    said = Press("Rotate Camera", control.camera.GetComponent<CameraControl>().toggleRotate);
                    break;
                case "music":
                    inGame.Music.isOn = !inGame.Music.isOn;
                    inGame.toggleMusic();
                    Engine.Frame();
                    break;
                case "exit":
                    said = Press("Exit", inGame.exit);
                    if (Engine.ended)
                    {
                        said = "Saved " + Application.persistentDataPath + "/Info.txt; bye";
                    }
                    break;
                case "wait":
                    Engine.Run(Number(words, 1));
                    break;
                case "look":
                    said = string.Join("\n", Engine.objects.Where(o => o.GetComponent<Renderer>() != null)
                        .Select(o => o.name + " " + o.transform.position + " " + o.GetComponent<Renderer>().material.color));
                    break;
                default:
                    said = Commands;
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            said = Commands;
        }
        return said == null ? Status() : said + "\n" + Status();
    }

    static float Number(string[] words, int index)
    {
        return float.Parse(words[index], CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A click on the object at that cell sends it OnMouseDown.
    /// </summary>
    static string Tap(Vector3 cell)
    {
        // Unity sends OnMouseDown only to objects with a Collider under the pointer. Here it goes
        // to the first scene object that has a Renderer at the given cell, compared by the
        // approximate Vector3 equality.
        GameObject hit = Engine.objects.FirstOrDefault(o => o.GetComponent<Renderer>() != null && o.transform.position == cell);
        if (hit == null)
        {
            return "nothing to tap at " + cell;
        }
        foreach (MonoBehaviour behaviour in hit.components.OfType<MonoBehaviour>())
        {
            Engine.Send(behaviour, "OnMouseDown");
        }
        return "tapped " + hit.name + " at " + cell;
    }

    static string Press(string name, Action click)
    {
        Button button = Engine.objects.First(o => o.name == name).GetComponent<Button>();
        if (!button.interactable)
        {
            return name + " is not interactable";
        }
        // In Unity a click runs the button's onClick listeners. Here the passed action is called
        // directly, so only the button's interactable flag matters, not how the button is wired.
        click();
        Engine.Frame();
        return null;
    }

    static string Status()
    {
        GameControl control = GameControl.controlRef;
        InGame inGame = control.inGame;
        string status = inGame.blockCount.text + " | " + inGame.distance.text + " | [" + control.controlRefLoader.Add.text + "]";
        if (!string.IsNullOrEmpty(inGame.talk.text))
        {
            status += " | talk: " + inGame.talk.text;
        }
        return status + " | player " + inGame.Player.position + " | goal " + inGame.goal
            + " | yaw " + control.camera.rotation.eulerAngles.y.ToString("0.#", CultureInfo.InvariantCulture)
            + " | music " + control.controlRefSound.sourceMusic.volume.ToString("0.0", CultureInfo.InvariantCulture);
    }
}
