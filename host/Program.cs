// The start, which plays Unity's part for the game's scripts: it loads MainMenu, runs frames at 60 a
// second and reads the commands of shared/DESIGN.md from standard input until it ends or the game
// quits. The scenes' objects are built in Scenes.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

// Fantasy and Future share one builder, so the two level scenes are built alike.
SceneManager.builders["MainMenu"] = Scenes.MainMenu;
SceneManager.builders["Fantasy"] = Scenes.Level;
SceneManager.builders["Future"] = Scenes.Level;
SceneManager.builders["EditorLevel"] = Scenes.EditorLevel;
// MainMenu is built and one frame is run before the first command is read, so its scripts have had
// a frame before any input arrives.
SceneManager.LoadScene("MainMenu");
Engine.Frame();

string line;
// Engine.quit is checked before each read, so a quit raised during a command ends the loop without
// reading more input; the end of input also ends it.
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    // Only the first space splits, so names with spaces stay whole: "click Open folder" gives the
    // command click and the argument Open folder. A missing argument becomes empty.
    string[] words = line.Trim().Split(' ', 2);
    string argument = words.Length > 1 ? words[1] : "";
    switch (words[0])
    {
        case "wait":
            // Seconds become frames at 60 a second, rounded: wait 0.5 gives 30 frames and wait
            // 0.005 gives 0. The invariant culture makes a dot the decimal sign whatever the
            // machine's locale. A quit during the wait stops it early.
            for (int frames = (int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) * 60); frames > 0 && !Engine.quit; frames--)
            {
                Engine.Frame();
            }
            break;
        case "press":
        case "release":
            // The key stays down or up until a later command changes it.
            Input.SetKey(Key(argument), words[0] == "press");
            break;
        case "tap":
            // The key is down for exactly one frame and is released with no frame run after it, so
            // the release first takes effect in the next command that runs frames.
            Input.SetKey(Key(argument), true);
            Engine.Frame();
            Input.SetKey(Key(argument), false);
            break;
        case "click":
            Click(argument);
            break;
        case "slide":
            // The value follows the last space, so the slider name may contain spaces: "slide
            // Music volume 40" sets the slider named Music volume to 40.
            int cut = argument.LastIndexOf(' ');
            Visible().Select(g => g.GetComponent<Slider>()).First(s => s != null && s.gameObject.name == argument[..cut]).value =
                float.Parse(argument[(cut + 1)..], CultureInfo.InvariantCulture);
            break;
        case "hover":
            // The pointer goes to the first active object with that name; leave clears it with
            // null.
            EventSystem.current.MovePointer(Visible().First(g => g.name == argument));
            break;
        case "leave":
            EventSystem.current.MovePointer(null);
            break;
        case "show":
            Visible().ForEach(Show);
            break;
        // Blank lines are skipped. Any other unknown word is reported on standard error and the
        // loop goes on.
        case "":
            break;
        default:
            Console.Error.WriteLine("unknown command: " + line);
            break;
    }
}

// Matches the KeyCode name without regard to case, so "space" and "Space" both give KeyCode.Space.
static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);

// A snapshot of the objects active in the hierarchy, in Engine.objects order, so a handler that
// adds or removes objects does not change the list being walked.
static List<GameObject> Visible() => Engine.objects.Where(g => g.activeInHierarchy).ToList();

// The active Button or Toggle whose object name, or whose label text, is the name.
static void Click(string name)
{
    // The first matching Selectable wins even if it is a Slider or not interactable. That case is
    // reported as nothing to click; the search does not go on.
    Selectable target = Visible().Select(g => g.GetComponent<Selectable>())
        .FirstOrDefault(s => s != null && (s.gameObject.name == name || s.GetComponentInChildren<TextMeshProUGUI>()?.text == name));
    if (target is Button button && button.interactable)
    {
        button.onClick.Invoke();
    }
    else if (target is Toggle toggle && toggle.interactable)
    {
        toggle.isOn = !toggle.isOn;
    }
    else
    {
        Console.Error.WriteLine("nothing to click: " + name);
    }
}

// One line for an object with something to see: texts, buttons, toggles, sliders, images, video,
// things in the level with their positions, lights, animators, bodies, particles and audio.
static void Show(GameObject g)
{
    var parts = new List<string>();
    foreach (Component c in g.GetComponents<Component>())
    {
        switch (c)
        {
            // An empty TextMeshPro text is left out, but a legacy Text is shown even when empty.
            case TextMeshProUGUI t when t.enabled && !string.IsNullOrEmpty(t.text):
                parts.Add($"\"{t.text}\"");
                break;
            case Text t when t.enabled:
                parts.Add($"\"{t.text}\"");
                break;
            case Button b:
                // The Image colour is printed with the button so that colour changes can be seen;
                // with no Image the colour part is blank.
                parts.Add($"button, {(b.interactable ? "interactable" : "not interactable")}, {g.GetComponent<Image>()?.color}");
                break;
            case Toggle t:
                parts.Add(t.isOn ? "on" : "off");
                break;
            case Slider s:
                parts.Add("value " + s.value);
                break;
            // An Image or RawImage on a button's object is skipped, because the button line
            // already gives its colour.
            case Graphic i when (i is Image || i is RawImage) && g.GetComponent<Button>() == null:
                parts.Add(i.enabled ? "image shown" : "image hidden");
                break;
            case VideoPlayer v:
                parts.Add("video " + v.clip?.name);
                break;
            case Renderer r:
                // Any renderer reports the object's world position, marked lit when its material
                // has the _EMISSION keyword.
                parts.Add("at " + g.transform.position + (r.material.keywords.Contains("_EMISSION") ? ", lit" : ""));
                break;
            case Light l:
                parts.Add(l.enabled ? $"light {l.intensity:F2}" : "light off");
                break;
            case Animator a:
                // Pending triggers come first, then only the bools that are true.
                parts.Add("animator " + string.Join(" ", a.triggers.Concat(a.bools.Where(b => b.Value).Select(b => b.Key))));
                break;
            case Rigidbody body:
                parts.Add("velocity " + body.velocity);
                break;
            case ParticleSystem p:
                parts.Add($"particles {(p.isPlaying ? "playing" : "stopped")}, emission {(p.emission.enabled ? "on" : "off")}, size {p.startSize}");
                break;
            case AudioSource s:
                // A source without a clip prints no clip line but still lists its one-shots.
                if (s.clip != null)
                {
                    parts.Add($"audio {s.clip.name} {(s.isPlaying ? "playing" : "not playing")} {s.time:F2}/{s.clip.length:F2} volume {s.volume:F2}");
                }
                parts.AddRange(s.oneShots.Select(o => $"one-shot {o.clip.name} volume {o.volume:F2}"));
                break;
        }
    }
    // Scale is compared by its printed text, so only a difference that survives ToString's
    // rounding counts. UI objects are skipped.
    if (!(g.transform is RectTransform) && g.transform.localScale.ToString() != Vector3.one.ToString())
    {
        parts.Add("scale " + g.transform.localScale);
    }
    // Objects with nothing to report print no line at all.
    if (parts.Count > 0)
    {
        Console.WriteLine(g.name + ": " + string.Join("; ", parts));
    }
}
