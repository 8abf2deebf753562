// The start: does the engine's part and no more. It loads "menu", then reads a command a line:
// "frames N" runs N frames, "axis H V" moves the joystick, "click NAME" presses a button. After
// each line it prints a status line. End of input quits.
using System;
using System.Globalization;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

Scenes.Register();
Engine.Load("menu");
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    string command = words.Length > 0 ? words[0] : "";
    if (command == "frames" && words.Length == 2 && int.TryParse(words[1], out int frames))
        Engine.Run(frames);
    else if (command == "axis" && words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float h)
        && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float v))
    {
        CrossPlatformInputManager.SetAxis("Horizontal", h);
        CrossPlatformInputManager.SetAxis("Vertical", v);
    }
    else if (command == "click" && words.Length == 2)
    {
        if (!Scenes.Click(words[1]))
            Console.WriteLine("no active button " + words[1]);
    }
    else
        Console.WriteLine("unknown command: " + line);
    Console.WriteLine(Status());
}

static string Status()
{
    string status = "[scene " + Application.loadedLevelName;
    GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
    if (gm != null)
    {
        PlayerController pc = gm.GetComponent<PlayerController>();
        status += FormattableString.Invariant($" | {gm.gameState} | gold {gm.playerGold} | health {pc.healthCurrent}/{pc.healthMax}")
            + FormattableString.Invariant($" | energy {pc.energyCurrent:F1}/{pc.energyMax} | food {pc.foodCurrent}/{pc.foodMax}")
            + $" | {pc.playerType} at {pc.player.transform.position} | showing:";
        foreach (var (screen, label) in new[] { (gm.tutorObj, "tutorial"), (gm.screenPause, "pause"), (gm.screenWin, "win"), (gm.screenLose, "lose") })
            if (screen != null && screen.activeInHierarchy)
                status += " " + label;
    }
    return status + "]";
}
