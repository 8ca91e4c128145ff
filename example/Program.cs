// Starts the game here, doing the engine's part: builds each scene that loads, runs frames and
// turns typed lines into a player's clicks and keys. See README.md for the commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using FreeCell;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Seconds that each Frame call moves the clock on, so "wait 1" steps about twenty frames, and a
// clip of length 1 counts as playing for about as many.
const float Step = 0.05f;
int scene = -1;
bool quit = false;

// The setter creates the save folder, and PlayerPrefs reads and writes its file there.
Application.persistentDataPath = Path.GetFullPath("save");
Application.quitting += () => quit = true;
// Host calls this at the end of a frame that has a load pending. It runs after the old objects
// have ended and before the new ones wake.
Host.BuildScene = index =>
{
    scene = index;
    Console.WriteLine("-- scene " + index);
    Scenes.Build(index);
};
// LoadScene only marks the index, so this first frame builds scene 0 at its end and the reading
// loop's frames then start it.
SceneManager.LoadScene(0);
Host.Frame(Step);

string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    // Splits into at most two parts, the command and the rest kept whole, so "Type.Method Ann Lee"
    // passes "Ann Lee" as one argument.
    string[] words = line.Trim().Split(' ', 2);
    string arg = words.Length > 1 ? words[1] : null;
    switch (words[0])
    {
        case "":
            break;
        case "wait":
            // The bound is parsed again on each pass; with Step 0.05, "wait 0.5" runs about ten
            // frames.
            for (float t = 0; t < float.Parse(arg, CultureInfo.InvariantCulture); t += Step)
                Host.Frame(Step);
            break;
        case "key":
            // Pressed keys and buttons are cleared at each frame's end, so only the first frame
            // after this line sees the press.
            Host.PressKey(Enum.Parse<KeyCode>(arg));
            break;
        case "mouse":
            Host.PressMouse(0);
            break;
        case "click":
            // Only an active object matches, and only by exact name. Every click handler on it
            // gets a blank event.
            var clicked = GameObject.Find(arg ?? "");
            if (clicked == null)
                Console.WriteLine("no object " + arg);
            else
                foreach (var handler in clicked.GetComponents<IPointerClickHandler>())
                    handler.OnPointerClick(new PointerEventData());
            break;
        case "show":
            Show();
            break;
        case "load":
            SceneManager.LoadScene(int.Parse(arg));
            break;
        case "quit":
            Application.Quit();
            break;
        default:
            Call(words[0], arg);
            break;
    }
    // Two frames, so that a scene loaded by the first has run its Start before the next line.
    for (int frame = 0; frame < 2 && !quit; frame++)
        Host.Frame(Step);
}
// End of input without "quit" still quits, so OnApplicationQuit runs and PlayerPrefs are written.
if (!quit)
    Application.Quit();

// Type.Method [argument]: calls a public method on the live component of that type, as a button does.
void Call(string command, string arg)
{
    string[] parts = command.Split('.');
    // Matches the short type name in the game's assembly, found through Main_Menu, then takes the
    // first component of that type on an active object.
    Type type = typeof(Main_Menu).Assembly.GetTypes().FirstOrDefault(t => t.Name == parts[0]);
    Object target = type == null ? null : Object.FindObjectsOfType(type).FirstOrDefault();
    // With an argument it wants a one-parameter method, and without one a parameterless method. A
    // method taking a Text also matches with no argument and gets empty text. Among overloads, the
    // first one GetMethods lists wins.
    MethodInfo method = target == null || parts.Length != 2 ? null
        : type.GetMethods().Where(m => m.Name == parts[1]).FirstOrDefault(m => m.GetParameters().Length == (arg == null ? 0 : 1)
            || arg == null && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(Text));
    if (method == null)
    {
        Console.WriteLine("no live " + command + (arg == null ? "()" : "(argument)"));
        return;
    }
    Text typed = null;
    object[] args = new object[0];
    if (method.GetParameters().Length == 1)
    {
        Type wanted = method.GetParameters()[0].ParameterType;
        if (wanted == typeof(Text))
        {
            // Made outside a scene build, so the Text wakes at once; it is destroyed after the
            // call.
            typed = new GameObject("Typed").AddComponent<Text>();
            typed.text = arg ?? "";
            args = new object[] { typed };
        }
        else if (wanted == typeof(Profile))
            args = new object[] { Object.FindObjectsOfType<Profile>().FirstOrDefault(p => p.Id == int.Parse(arg)) };
        else
            args = new[] { Convert.ChangeType(arg, wanted, CultureInfo.InvariantCulture) };
    }
    try
    {
        method.Invoke(target, args);
    }
    catch (TargetInvocationException e)
    {
        Console.WriteLine(e.InnerException);
    }
    if (typed != null)
        Object.Destroy(typed.gameObject);
}

// The scene, the music, the screen, the active objects with the text they show, and the card table pile by pile.
void Show()
{
    Console.WriteLine("scene " + scene + ", music " + Audio_Setting.Instatnce?._source_Music.clip?.name
        + ", screen " + Screen.width + "x" + Screen.height + (Screen.fullScreen ? " fullscreen" : " windowed"));
    var table = Object.FindObjectsOfType<FreeCellBehavior>().FirstOrDefault();
    foreach (var t in Object.FindObjectsOfType<Transform>())
    {
        // Cards and the piles directly under the table are left out here and listed pile by pile
        // below.
        if (t.GetComponent<Card>() != null || table != null && t.parent == table.transform)
            continue;
        string text = t.GetComponent<Text>()?.text ?? t.GetComponent<TextMeshProUGUI>()?.text;
        Console.WriteLine("  " + t.name + (text == null ? "" : ": " + text));
    }
    if (table != null)
        for (int i = 0; i < table.transform.childCount; i++)
        {
            Transform pile = table.transform.GetChild(i);
            // Each pile prints its cards from bottom to top, so the last one is the top card, e.g.
            // "Stack1: 7-2 K-0".
            Console.WriteLine("  " + pile.name + ":" + string.Concat(Enumerable.Range(0, pile.childCount).Select(c => " " + pile.GetChild(c).name)));
        }
}
