/*
 * Reads commands from standard input, one a line, feeds them to the stub engine and prints what
 * the loaded scene shows after each accepted line. Main registers the scene builders and starts
 * scene 0. Command parses a line and either sets Input state or runs frames through Engine.Run,
 * and Click calls a behaviour's public method by reflection. Status looks objects up by the names
 * that Scenes gives them, with a different set for each scene index.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the scenes from typed commands, one a line: wait N, press KEY, down KEY, up KEY,
/// axis VALUE NAME, click OBJECT METHOD [NUMBER]. Prints the loaded scene's status after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Makes the float parsing of axis values and the F2 and F1 formats in Status use a dot as
        // the decimal mark on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.Start(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces count as one separator, and a blank line is skipped without printing
            // a status.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (!Command(words))
            {
                Console.Error.WriteLine("cannot read: " + line);
                continue;
            }
            Status();
        }
    }

    static bool Command(string[] words)
    {
        string rest = string.Join(" ", words.Skip(1));
        // Key commands join all words after the first into one name, such as LeftArrow or joystick
        // 1 button 0. A bare number also parses as a KeyCode, and the number string itself is then
        // held as the key name.
        bool isKey = Enum.TryParse(rest, out KeyCode _) || rest.StartsWith("joystick ");
        switch (words[0])
        {
            case "wait":
                if (words.Length != 2 || !int.TryParse(words[1], out int frames) || frames < 0)
                {
                    return false;
                }
                Engine.Run(frames);
                return true;
            case "press":
                if (!isKey)
                {
                    return false;
                }
                // The key goes down, stays held for exactly one frame, in which GetKeyDown also
                // reports it, and is released before the next command.
                Input.SetKey(rest, true);
                Engine.Run(1);
                Input.SetKey(rest, false);
                return true;
            case "down":
            case "up":
                if (isKey)
                {
                    // Only the held keys change here and no frame runs, so the effect shows in the
                    // next wait, press or click.
                    Input.SetKey(rest, words[0] == "down");
                }
                return isKey;
            case "axis":
                if (words.Length < 3 || !float.TryParse(words[1], out float value))
                {
                    return false;
                }
                // The axis name is everything after the value, so it may contain spaces.
                Input.SetAxis(string.Join(" ", words.Skip(2)), value);
                return true;
            case "click":
                return words.Length >= 3 && Click(words[1], words[2], words.Skip(3).ToArray());
        }
        return false;
    }

    /// <summary>
    /// Calls a public method of a behaviour on the object, as a UI button's click does, then runs
    /// the frame in which the click happened.
    /// </summary>
    static bool Click(string objectName, string methodName, string[] arguments)
    {
        GameObject target = GameObject.Find(objectName);
        // Find sees active objects only, so a missing or inactive object gives false. So does an
        // object with no behaviour that has a public method of that name. When several behaviours
        // have one, the first of them wins.
        MonoBehaviour behaviour = target?.GetComponents<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(methodName) != null);
        if (behaviour == null)
        {
            return false;
        }
        MethodInfo method = behaviour.GetType().GetMethod(methodName);
        if (method.GetParameters().Length != arguments.Length || !arguments.All(a => int.TryParse(a, out int _)))
        {
            return false;
        }
        method.Invoke(behaviour, arguments.Select(a => (object)int.Parse(a)).ToArray());
        Engine.Run(1);
        return true;
    }

    static void Status()
    {
        Console.WriteLine($"scene {Engine.sceneIndex} time {Time.time:F2}");
        if (Engine.sceneIndex == 0)
        {
            // The list holds every trigger set on the Fade animator since the scene loaded, in the
            // order they were set.
            Console.WriteLine("fade triggers: " + string.Join(", ", GameObject.Find("Fade").GetComponent<Animator>().triggers));
        }
        if (Engine.sceneIndex == 2)
        {
            foreach (string name in new[] { "Player1", "Player2" })
            {
                Transform tester = GameObject.Find(name).transform;
                Console.WriteLine($"{name} {tester.position} angle {tester.rotation.eulerAngles.z:F1}");
            }
        }
        if (Engine.sceneIndex != 1)
        {
            return;
        }
        GameObject protagonist = GameObject.Find("Protagonist");
        MainCharacterController controller = protagonist.GetComponentInChildren<MainCharacterController>();
        characterInteractor interactor = protagonist.GetComponent<characterInteractor>();
        Console.WriteLine($"Protagonist {protagonist.transform.position} facing {controller.facingDirection} angle {controller.transform.rotation.eulerAngles.y:F1}"
            + $" grounded {controller.grounded} walking {controller.GetComponent<Animator>().GetBool("walking")} bubble {interactor.speechbubble.activeInHierarchy}");
        TextPrint print = GameObject.Find("DialogueManager").GetComponent<TextPrint>();
        Console.WriteLine($"dialogue box {print.box.activeInHierarchy} name \"{print.charNameText.text}\" text \"{print.textbox.text}\""
            + $" portrait {print.charPortrait.sprite?.name ?? "none"} prompt {print.dialogueEndPrompt.activeInHierarchy}");
        // The room manager holds a room trigger whose parent is the room object, so this prints a
        // name such as Room1.
        Console.WriteLine($"camera {GameObject.Find("Main Camera").transform.position} room {GameObject.Find("CurrentRoomCaller").GetComponent<RoomManager>().room.transform.parent.gameObject.name}");
        Console.WriteLine($"companion {GameObject.Find("Companion").transform.position} enemy {GameObject.Find("Wolf").transform.position} background {GameObject.Find("Background").transform.position}");
        activateObject menu = GameObject.Find("MenuButton").GetComponent<activateObject>();
        // Find skips inactive objects, so gift stays false while the Gift object is inactive, and
        // cutscene turns false once the Cutscene object is deactivated.
        Console.WriteLine($"elder sprite {GameObject.Find("Elder").GetComponent<SpriteRenderer>().sprite.name} gift {GameObject.Find("Gift") != null}"
            + $" cutscene {GameObject.Find("Cutscene") != null} fades {GameObject.Find("ScreenFade").GetComponent<Animator>().triggers.Count}"
            + $" banner {menu.Object.activeInHierarchy} sound {menu.Sound.isPlaying}");
    }
}
