// The start: one level, one command a line from standard input, and after each what the screen shows.
using System;
using UnityEngine;

Level level = new Level();
// Exit ends the process from this handler, so an exit command never reaches Show.
Application.quitting += () => Environment.Exit(0);
Show();
for (string input; (input = Console.ReadLine()) != null;) {
    // Runs of spaces collapse, so "touch  2" still has two words.
    string[] words = input.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float number = 0;
    // A number counts only with exactly two words; "touch 2.5" passes the range check and touches
    // star 2 after truncation.
    bool numbered = words.Length == 2 && float.TryParse(words[1], out number);
    switch (words.Length > 0 ? words[0] : "") {
        case "touch" when numbered && number >= 1 && number <= level.stars.Length: level.Touch((int)number); break;
        case "fall": level.Fall(); break;
        case "play": level.menu.EnableMenu(false); break;
        case "menu": level.menu.EnableMenu(true); break;
        case "orient": level.menu.ResetOrientation(); break;
        case "reset": level.goal.ResetGame(); break;
        case "exit": level.menu.ExitGame(); break;
        case "wait" when numbered: level.Wait(number); break;
        // Unknown words, empty lines, and touch or wait without a fitting number all land here.
        default:
            Console.WriteLine("commands: touch N (1 to 3), fall, play, menu, orient, reset, exit, wait S");
            // Skips Show, so the help text is the only output for this line.
            continue;
    }
    Show();
}

void Show() {
    Console.WriteLine($"{level.counter.text} | win screen {Shown(level.winScreen.activeSelf)} | menu {Shown(level.menu.gameObject.activeSelf)}");
    for (int i = 0; i < level.lines.Length; i++) {
        LineRenderer line = level.lines[i].GetComponent<LineRenderer>();
        // Materials print by the names Level gave them, such as line or yellow.
        Console.WriteLine($"line {i + 1}: {Shown(line.enabled)}, {line.material.name}");
    }
    Transform player = level.player.transform;
    Console.WriteLine($"player at {player.position}, up {player.up}, input {(level.player.enabled ? "on" : "off")} | reset text alpha {level.resetText.color.a:F2}");
}

static string Shown(bool shown) => shown ? "shown" : "hidden";
