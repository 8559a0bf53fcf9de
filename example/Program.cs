// The example host standing in for Unity's player and editor: it registers the scenes and placeholder
// assets (Scenes.cs, Assets.cs), loads the first scene and runs frames on typed commands read from
// standard input, printing what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Platformer;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Reads commands from standard input until input ends or a line reads "quit", printing each
    /// command's output as it comes.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The first argument, if any, names the PlayerPrefs file; otherwise PlayerPrefs.txt is
            // used. The first scene is loaded here, before any command is read.
            Host.Start(args.Length > 0 ? args[0] : "PlayerPrefs.txt");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string output = Host.Run(line);
                // Run returns an empty string for a blank line, so blank input prints nothing.
                if (output.Length > 0)
                {
                    Console.WriteLine(output);
                }
                // This check comes after Run, so quit's own output (the pending log, with no frame
                // run) is still printed before the loop ends. The line is trimmed here just as Run
                // trims it.
                if (line.Trim() == "quit")
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The host: starts the game and carries out one command at a time.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Appended to the output of any unknown or malformed command.
        /// </summary>
        const string Help =
            "commands:\n" +
            "  run [N]            run N frames (default 1)\n" +
            "  press KEY          key down for one frame, then up (Unity KeyCode name, e.g. Space, LeftArrow)\n" +
            "  hold KEY | release KEY\n" +
            "  tap X Y            mouse button down one frame, then up (pixels, y up from the bottom)\n" +
            "  mousedown X Y | mouseup\n" +
            "  touch X Y | untouch   a held touch\n" +
            "  click NAME         click the shown button (or object) of that name\n" +
            "  toggle NAME on|off\n" +
            "  slider NAME VALUE\n" +
            "  type TEXT          type into the input field or the on-screen keyboard\n" +
            "  screen W H         screen size (landscape when W >= H)\n" +
            "  show               what the player sees\n" +
            "  quit";

        /// <summary>
        /// Kept so that show can read back the file PlayerPrefs writes to.
        /// </summary>
        static string prefsFile;
        /// <summary>
        /// The index in Engine.Log of the first message not yet printed. It is reset in Start and
        /// whenever the log is shorter than this index.
        /// </summary>
        static int logShown;

        public static void Start(string prefsFile)
        {
            // The order matters: the resolver and the scene builders must be registered before
            // LoadScene, because the first scene is built through them.
            Engine.Reset();
            AdMobAndroid.Reset();
            Host.prefsFile = prefsFile;
            // PlayerPrefs writes to the same file that ShowPrefs reads back.
            PlayerPrefs.FilePath = prefsFile;
            logShown = 0;
            Assets.Register();
            Scenes.Register();
            try
            {
                // A failure here does not stop the host; the exception goes to the log, and the
                // first command's Log call prints it.
                Engine.LoadScene(Scenes.First);
            }
            catch (Exception e)
            {
                // Shown by the first command, as Unity's console would show it.
                Engine.Log.Add(e.ToString());
            }
        }

        /// <summary>
        /// Carries out one command and returns what it prints (lines joined by newlines). Every command
        /// that gives input runs one frame after it; run runs N.
        /// </summary>
        public static string Run(string commandLine)
        {
            // Collects "key: value" lines written by Line. Each line ends in a newline, which is
            // trimmed once at the end.
            StringBuilder output = new StringBuilder();
            string line = commandLine.Trim();
            if (line.Length == 0)
            {
                // A blank command runs no frame.
                return "";
            }
            string command = line;
            string rest = "";
            // Splits at the first space. rest keeps its inner spaces for click and type, while
            // words splits it for the numeric arguments. For example, "click Main Camera" gives
            // rest "Main Camera". Because the line is trimmed, space is never 0.
            int space = line.IndexOf(' ');
            if (space > 0)
            {
                command = line.Substring(0, space);
                rest = line.Substring(space + 1).Trim();
            }
            string[] words = rest.Length > 0 ? rest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];

            // Each accepted command runs this many frames in the loop below. press and tap also
            // run one frame of their own, so "press Space" advances two frames: one with the key
            // down, then one after it is released.
            int frames = 1;
            // When false, the error and the help are returned and no frame runs.
            bool ok = true;
            try
            {
                switch (command)
                {
                    case "run":
                        // "run" alone keeps 1 frame and "run 5" sets 5, while "run x" fails. A
                        // negative count parses but runs no frame, so it also prints no frame
                        // line.
                        if (words.Length > 0 && !int.TryParse(words[0], out frames))
                        {
                            ok = false;
                        }
                        break;
                    case "press":
                        KeyCode pressed = KeyCode.None;
                        // Exactly one word is needed. Through short-circuiting, ParseKey is not
                        // called when the word count is wrong.
                        ok = words.Length == 1 && ParseKey(words[0], out pressed);
                        if (ok)
                        {
                            Engine.KeyDown(pressed);
                            Engine.Frame();
                            // The key goes up after its frame, so the extra frame that follows
                            // sees the release.
                            Engine.KeyUp(pressed);
                        }
                        break;
                    case "hold":
                        KeyCode held = KeyCode.None;
                        ok = words.Length == 1 && ParseKey(words[0], out held);
                        if (ok)
                        {
                            // The key stays down across later commands until a release command.
                            Engine.KeyDown(held);
                        }
                        break;
                    case "release":
                        KeyCode released = KeyCode.None;
                        ok = words.Length == 1 && ParseKey(words[0], out released);
                        if (ok)
                        {
                            Engine.KeyUp(released);
                        }
                        break;
                    case "tap":
                        Vector2 tapped;
                        // Needs exactly two numbers, x and y, in pixels with y counted up from the
                        // bottom.
                        ok = ParsePoint(words, out tapped);
                        if (ok)
                        {
                            Engine.MouseDown(tapped);
                            Engine.Frame();
                            Engine.MouseUp();
                        }
                        break;
                    case "mousedown":
                        Vector2 down;
                        ok = ParsePoint(words, out down);
                        if (ok)
                        {
                            Engine.MouseDown(down);
                        }
                        break;
                    case "mouseup":
                        Engine.MouseUp();
                        break;
                    case "touch":
                        Vector2 touched;
                        ok = ParsePoint(words, out touched);
                        if (ok)
                        {
                            // One point means a touch held across frames; untouch calls SetTouches
                            // with no points.
                            Engine.SetTouches(touched);
                        }
                        break;
                    case "untouch":
                        Engine.SetTouches();
                        break;
                    case "click":
                        // The name is taken unsplit, so it can contain spaces.
                        ok = rest.Length > 0;
                        if (ok)
                        {
                            Click(rest, output);
                        }
                        break;
                    case "toggle":
                        // Exactly two words are needed, the second being on or off, so a toggle
                        // name with spaces cannot be given here.
                        ok = words.Length == 2 && (words[1] == "on" || words[1] == "off");
                        if (ok)
                        {
                            SetToggle(words[0], words[1] == "on", output);
                        }
                        break;
                    case "slider":
                        float value = 0;
                        // The invariant culture makes "0.5" parse the same whatever the machine's
                        // locale.
                        ok = words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                        if (ok)
                        {
                            SetSlider(words[0], value, output);
                        }
                        break;
                    case "type":
                        // The text is taken verbatim and may be empty.
                        TypeText(rest);
                        break;
                    case "screen":
                        int width = 0;
                        int height = 0;
                        // Both sizes must parse and be positive, so "screen 0 480" is rejected.
                        ok = words.Length == 2 && int.TryParse(words[0], out width) && int.TryParse(words[1], out height) && width > 0 && height > 0;
                        if (ok)
                        {
                            Engine.SetScreen(width, height);
                        }
                        break;
                    case "show":
                        Show(output);
                        // show and quit run no frame, so show can be repeated without moving the
                        // game on.
                        frames = 0;
                        break;
                    case "quit":
                        frames = 0;
                        break;
                    default:
                        ok = false;
                        break;
                }
            }
            catch (Exception e)
            {
                // ok keeps its value, so a command that threw after passing its checks still runs
                // its frames.
                Line(output, "error", Describe(e));
            }

            if (!ok)
            {
                Line(output, "error", "not a command: " + line);
                Log(output);
                // Help has no trailing newline, so this trim only affects output without the help.
                return (output.ToString() + Help).TrimEnd('\n');
            }
            for (int i = 0; i < frames; i++)
            {
                // Each frame has its own try, so one failing frame does not stop the frames after
                // it.
                try
                {
                    Engine.Frame();
                }
                catch (Exception e)
                {
                    // Only a scene that fails to build gets here; script exceptions go to the log.
                    Line(output, "error", Describe(e));
                }
            }
            // The log is read after the frames, so it includes their messages.
            Log(output);
            if (frames > 0)
            {
                // Time.frameCount as it stands after the frames ran. Commands that ran no frame
                // print no frame line.
                Line(output, "frame", Time.frameCount.ToString(CultureInfo.InvariantCulture));
            }
            return output.ToString().TrimEnd('\n');
        }

        // ---- input ----

        static bool ParseKey(string name, out KeyCode key)
        {
            // Case is ignored. IsDefined rejects numbers outside the enum, and the digit test
            // rejects numeric strings that Enum.TryParse accepts, so only names pass: "Alpha1"
            // passes but "49" fails. name is never empty, because words drops empty entries.
            return Enum.TryParse<KeyCode>(name, true, out key) && Enum.IsDefined(typeof(KeyCode), key) && !char.IsDigit(name[0]);
        }

        static bool ParsePoint(string[] words, out Vector2 point)
        {
            float x = 0;
            float y = 0;
            // Short-circuiting leaves the later coordinates at 0 when an earlier one fails.
            bool ok = words.Length == 2
                && float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
            // point is assigned even on failure, as an out parameter must be; callers use it only
            // when ok is true.
            point = new Vector2(x, y);
            return ok;
        }

        /// <summary>
        /// Clicks the shown object of that name: a Button's onClick (when interactable), else the
        /// object's OnClick by SendMessage.
        /// </summary>
        static void Click(string name, StringBuilder output)
        {
            // Shown has already written an error line when it returns null.
            GameObject go = Shown(name, output);
            if (go == null)
            {
                return;
            }
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                // A non-interactable button reports this and fires nothing, as a greyed-out button
                // would.
                if (!button.interactable)
                {
                    Line(output, "click", name + " is not interactable");
                    return;
                }
                button.onClick.Invoke();
            }
            else
            {
                // Objects without a Button, such as those Show lists through their Exit component,
                // receive OnClick by message.
                go.SendMessage("OnClick");
            }
        }

        static void SetToggle(string name, bool on, StringBuilder output)
        {
            GameObject go = Shown(name, output);
            if (go == null)
            {
                return;
            }
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle == null)
            {
                Line(output, "toggle", name + " is not a toggle");
                return;
            }
            if (!toggle.interactable)
            {
                Line(output, "toggle", name + " is not interactable");
                return;
            }
            // Turning off a toggle of a group from Scenes.ToggleGroups is refused. Turning another
            // one on goes through the group's listener, which turns the rest off.
            if (!on && toggle.isOn && Scenes.ToggleGroups.ContainsKey(toggle))
            {
                // A group keeps one toggle on: the player turns another one on instead.
                Line(output, "toggle", name + " stays on (turn another of its group on)");
                return;
            }
            // This runs the onValueChanged listeners that Scenes attached: the group logic and the
            // settings handlers.
            toggle.isOn = on;
        }

        static void SetSlider(string name, float value, StringBuilder output)
        {
            GameObject go = Shown(name, output);
            if (go == null)
            {
                return;
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider == null)
            {
                Line(output, "slider", name + " is not a slider");
                return;
            }
            slider.value = value;
        }

        /// <summary>
        /// Into the scene's input field when it has one, else into the game's on-screen keyboard.
        /// </summary>
        static void TypeText(string text)
        {
            // InputText is set only when the NewHighScore scene is built and is reset by every
            // other scene's builder. Text falls back to the on-screen keyboard when there is no
            // field or its Canvas is off.
            if (Scenes.InputText != null && Visible(Scenes.InputText.gameObject))
            {
                Scenes.InputText.text = text;
            }
            else
            {
                Engine.TypeText(text);
            }
        }

        /// <summary>
        /// The active object of that name, if the player can see it (not under a switched-off Canvas).
        /// </summary>
        static GameObject Shown(string name, StringBuilder output)
        {
            // GameObject.Find finds only active objects and returns one of them when several share
            // the name.
            GameObject go = GameObject.Find(name);
            if (go == null)
            {
                Line(output, "error", "no active object named " + name);
                return null;
            }
            if (!Visible(go))
            {
                Line(output, "error", name + " is not shown (its Canvas is off)");
                return null;
            }
            return go;
        }

        // ---- show ----

        static void Show(StringBuilder output)
        {
            // The sections always come in this order, so two show outputs can be compared line by
            // line.
            Line(output, "scene", Engine.SceneName);
            Line(output, "mode", PlatformerGame._gameMode.ToString());
            Line(output, "screen", Screen.width + " " + Screen.height + " " + Screen.orientation);

            // One snapshot, walked by every section, so all of them see the same objects in the
            // same order.
            List<GameObject> objects = new List<GameObject>(Engine.Objects);
            foreach (GameObject go in objects)
            {
                Canvas canvas = go.GetComponent<Canvas>();
                // Only active canvases and cameras are listed, each with its enabled state.
                if (canvas != null && go.activeInHierarchy)
                {
                    Line(output, "canvas", go.name + ": " + (canvas.enabled ? "on" : "off"));
                }
                Camera camera = go.GetComponent<Camera>();
                if (camera != null && go.activeInHierarchy)
                {
                    Line(output, "camera", go.name + ": " + (camera.enabled ? "on" : "off"));
                }
            }

            // The UI, in scene order: texts (not the labels of buttons and toggles), images, buttons, toggles, sliders.
            foreach (GameObject go in objects)
            {
                // Skips objects that are inactive or under a switched-off Canvas.
                if (!go.activeInHierarchy || !Visible(go))
                {
                    continue;
                }
                Text text = go.GetComponent<Text>();
                // The texts under buttons, toggles and Exit objects appear in the control lines
                // instead, through ControlLabel.
                if (text != null && !IsControlLabel(go))
                {
                    Line(output, "text", go.name + ": " + text.text);
                }
                Image image = go.GetComponent<Image>();
                if (image != null)
                {
                    // An image with no sprite, or with zero alpha, is printed as "none"; otherwise
                    // the sprite's name is printed.
                    bool hidden = image.sprite == null || image.color.a == 0f;
                    Line(output, "image", go.name + ": " + (hidden ? "none" : image.sprite.name));
                }
                Button button = go.GetComponent<Button>();
                if (button != null)
                {
                    Line(output, "button", go.name + ": " + ControlLabel(go) + " interactable=" + Bool(button.interactable));
                }
                else if (go.GetComponent<Exit>() != null)
                {
                    // An Exit object without a Button is listed as a button too, because click
                    // reaches it by SendMessage.
                    Line(output, "button", go.name + ": " + ControlLabel(go) + " interactable=true");
                }
                Toggle toggle = go.GetComponent<Toggle>();
                if (toggle != null)
                {
                    Line(output, "toggle", go.name + ": " + (toggle.isOn ? "on" : "off") + " interactable=" + Bool(toggle.interactable));
                }
                Slider slider = go.GetComponent<Slider>();
                if (slider != null)
                {
                    Line(output, "slider", go.name + ": " + Number(slider.value) + " interactable=" + Bool(slider.interactable));
                }
            }

            // The screen frame's overlay (ScreenGUI's GUITextures, pixels from the bottom left).
            foreach (GameObject go in objects)
            {
                GUITexture frame = go.GetComponent<GUITexture>();
                if (frame != null && go.activeInHierarchy && frame.enabled)
                {
                    Rect r = frame.pixelInset;
                    // The rectangle is given as x, y, width and height in pixels.
                    Line(output, "overlay", go.name + ": " + Number(r.x) + " " + Number(r.y) + " " + Number(r.width) + " " + Number(r.height));
                }
            }

            // What SpriteBatch drew this frame, through XNATest's OnGUI.
            foreach (string draw in Engine.GuiDraws)
            {
                Line(output, "gui", draw);
            }

            // The sprites in the world, by map tile (column, row).
            foreach (GameObject go in objects)
            {
                SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
                if (sprite != null && sprite.enabled && go.activeInHierarchy)
                {
                    Vector3 p = go.transform.position;
                    // Converts a world position to a map column and row. For example, x = 0.4
                    // gives (0.4 - 0.08) * 6.25 = 2, and y = -0.24 gives (0.08 + 0.24) * 6.25 = 2;
                    // rows grow as y falls.
                    Line(output, "sprite", go.name + ": " + Number((p.x - 0.08f) * 6.25f) + " " + Number((0.08f - p.y) * 6.25f));
                }
            }

            foreach (GameObject go in objects)
            {
                AudioSource source = go.GetComponent<AudioSource>();
                // Only sources with an AudioSourceController, that is the one-shots, are listed,
                // with their clip name and whether they are playing.
                if (source != null && go.GetComponent<AudioSourceController>() != null)
                {
                    Line(output, "oneshot", go.name + ": " + (source.clip != null ? source.clip.name : "") + (source.isPlaying ? " playing" : ""));
                }
            }

            foreach (string sound in Engine.Sounds)
            {
                Line(output, "sound", sound);
            }
            // Cleared after listing, so each show lists only the sounds since the previous show.
            Engine.Sounds.Clear();

            // The banner line appears only when one is set; the interstitial counts are always
            // printed.
            if (AdMobAndroid.Banner != null)
            {
                Line(output, "banner", AdMobAndroid.Banner);
            }
            Line(output, "interstitials", "requested " + AdMobAndroid.InterstitialsRequested + ", shown " + AdMobAndroid.InterstitialsShown);
            if (Engine.OpenedUrl != null)
            {
                Line(output, "url", Engine.OpenedUrl);
            }
            if (Engine.QuitRequested)
            {
                Line(output, "quit", "requested");
            }
            ShowPrefs(output);
        }

        /// <summary>
        /// The PlayerPrefs as written to the prefs file: "i|s TAB key TAB value", URI-escaped.
        /// </summary>
        static void ShowPrefs(StringBuilder output)
        {
            // Before PlayerPrefs has written the file, there are no pref lines.
            if (prefsFile == null || !File.Exists(prefsFile))
            {
                return;
            }
            List<string> lines = new List<string>();
            foreach (string line in File.ReadAllLines(prefsFile))
            {
                string[] parts = line.Split('\t');
                // Lines without exactly three tab-separated fields are skipped.
                if (parts.Length != 3)
                {
                    continue;
                }
                string value = Uri.UnescapeDataString(parts[2]);
                // For example, the line "s TAB player%20name TAB Bob" prints as player name:
                // "Bob". Values of type i are printed without quotes.
                lines.Add(Uri.UnescapeDataString(parts[1]) + ": " + (parts[0] == "s" ? "\"" + value + "\"" : value));
            }
            // Sorted ordinally, so the output follows neither the file's order nor the machine's
            // culture.
            lines.Sort(StringComparer.Ordinal);
            foreach (string line in lines)
            {
                Line(output, "pref", line);
            }
        }

        /// <summary>
        /// Not under a Canvas that is switched off.
        /// </summary>
        static bool Visible(GameObject go)
        {
            // Walks from the object itself up to the root, so a switched-off Canvas on the object
            // or on any ancestor hides it.
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Canvas canvas = t.gameObject.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled)
                {
                    return false;
                }
            }
            return true;
        }

        static bool IsControlLabel(GameObject go)
        {
            Transform parent = go.transform.parent;
            // A text counts as a control's label when its direct parent has a Selectable (a
            // Button, Toggle or Slider) or an Exit.
            return parent != null && (parent.gameObject.GetComponent<Selectable>() != null || parent.gameObject.GetComponent<Exit>() != null);
        }

        /// <summary>
        /// The control's label in quotes, with its colour when it is not white.
        /// </summary>
        static string ControlLabel(GameObject go)
        {
            // Uses the first child that has a Text. A control with no such child gets empty
            // quotes.
            foreach (Transform child in go.transform)
            {
                Text label = child.gameObject.GetComponent<Text>();
                if (label != null)
                {
                    // White labels print no colour; other colours print a name or their
                    // components.
                    string color = label.color == Color.white ? "" : " color=" + ColorName(label.color);
                    return "\"" + label.text + "\"" + color;
                }
            }
            return "\"\"";
        }

        static string ColorName(Color c)
        {
            if (c == Color.blue) return "blue";
            if (c == Color.yellow) return "yellow";
            if (c == Color.red) return "red";
            if (c == Color.green) return "green";
            if (c == Color.black) return "black";
            if (c == Color.clear) return "clear";
            // A colour without a name prints its components, for example (1, 0.5, 0, 1) as
            // "1,0.5,0,1".
            return Number(c.r) + "," + Number(c.g) + "," + Number(c.b) + "," + Number(c.a);
        }

        // ---- output ----

        /// <summary>
        /// The engine log since the last command (Debug.Log, script exceptions, engine messages).
        /// </summary>
        static void Log(StringBuilder output)
        {
            // If the log has become shorter than the index, printing starts again from its first
            // message.
            if (logShown > Engine.Log.Count)
            {
                logShown = 0;
            }
            // A message repeated frame after frame is printed once, with its count.
            string last = null;
            int repeats = 0;
            for (; logShown < Engine.Log.Count; logShown++)
            {
                string message = Brief(Engine.Log[logShown]);
                // Only consecutive repeats, compared after Brief, are folded. For example, A, A,
                // A, B prints A, then "(the line above 2 more times)", then B. last starts as null
                // on each call, so a repeat is printed again by the next command.
                if (message == last)
                {
                    repeats++;
                    continue;
                }
                if (repeats > 0)
                {
                    Line(output, "log", "(the line above " + repeats + " more times)");
                }
                Line(output, "log", message);
                last = message;
                repeats = 0;
            }
            // Reports a run of repeats that reached the end of the log.
            if (repeats > 0)
            {
                Line(output, "log", "(the line above " + repeats + " more times)");
            }
        }

        /// <summary>
        /// A message's first line, plus the first stack line of an exception.
        /// </summary>
        static string Brief(string message)
        {
            // Removing carriage returns first lets Windows line endings split cleanly on newlines.
            string[] lines = message.Replace("\r", "").Split('\n');
            string brief = lines[0];
            for (int i = 1; i < lines.Length; i++)
            {
                // Keeps only the first stack line, the one beginning with "at ", in parentheses
                // after the message.
                if (lines[i].TrimStart().StartsWith("at "))
                {
                    brief += " (" + lines[i].Trim() + ")";
                    break;
                }
            }
            return brief;
        }

        static string Describe(Exception e)
        {
            return Brief(e.ToString());
        }

        static void Line(StringBuilder output, string key, string value)
        {
            // Every output line has the form "key: value" followed by a newline.
            output.Append(key).Append(": ").Append(value).Append('\n');
        }

        static string Bool(bool value)
        {
            return value ? "true" : "false";
        }

        static string Number(float value)
        {
            // Prints at most two decimals, drops trailing zeros and uses the invariant culture:
            // 2.5 prints as "2.5", 1 as "1" and 0.333 as "0.33".
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
