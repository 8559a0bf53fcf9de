// The example host standing in for Unity's editor-made scenes: each builder creates the objects and
// components that the scripts look up and wires the buttons, toggles and the slider to the handlers the
// code names, as the scenes made in Unity's editor did. Nothing here is game logic.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static class Scenes
    {
        public const string First = "Start";
        public const int LevelCount = 20;
        public const string TilePath = "Dungeon";

        /// <summary>
        /// The text of the current scene's input field (the new high score's name), or null.
        /// </summary>
        public static Text InputText;

        /// <summary>
        /// Toggles that belong to a toggle group (one of them on), with their group.
        /// </summary>
        public static Dictionary<Toggle, Toggle[]> ToggleGroups = new Dictionary<Toggle, Toggle[]>();

        public static void Register()
        {
            // The first scene is a level scene: the game starts in Title mode, which needs the level state.
            Engine.RegisterScene(First, delegate { BuildLevel(1); });
            Engine.RegisterScene("Menu", BuildMenu);
            Engine.RegisterScene("Settings", BuildSettings);
            Engine.RegisterScene("HighScore", BuildHighScore);
            Engine.RegisterScene("NewHighScore", BuildNewHighScore);
            for (int i = 1; i <= LevelCount; i++)
            {
                int level = i;
                Engine.RegisterScene("Level" + level, delegate { BuildLevel(level); });
            }
        }

        /// <summary>
        /// What every scene holds: World, the cameras (the main one with a GUILayer), the lights and
        /// one Canvas with the HUD, which is returned. Outside the level scenes the world cameras are off, so the
        /// game's TurnOffCamera leaves the menu's Canvas on.
        /// </summary>
        static GameObject Common(bool level)
        {
            InputText = null;
            ToggleGroups.Clear();
            new GameObject("World");
            GameObject mainCamera = new GameObject("Main Camera");
            mainCamera.AddComponent<Camera>();
            mainCamera.AddComponent<GUILayer>();
            Camera second = new GameObject("Camera").AddComponent<Camera>();
            Camera third = new GameObject("LightCamera").AddComponent<Camera>();
            second.enabled = level;
            third.enabled = level;
            new GameObject("Light").AddComponent<Light>();
            new GameObject("Light2").AddComponent<Light>();
            new GameObject("Directional light").AddComponent<Light>();
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();

            // The HUD, which the game's screen updates in every scene it draws in.
            Label("UIScore", canvas, "0");
            Label("UIHeart", canvas, "0");
            Label("UIMagic", canvas, "0");
            Child("Inventory", canvas).AddComponent<Image>();
            return canvas;
        }

        /// <summary>
        /// The game's driver, created last so that the scene's own scripts start before its first tick.
        /// </summary>
        static void Driver()
        {
            new GameObject("XNATest").AddComponent<XNATest>();
        }

        static void BuildLevel(int levelIndex)
        {
            GameObject canvas = Common(true);

            // Pause: the quit panel with Yes and No, and the button that opens it.
            QuitScript quit = new GameObject("QuitScript").AddComponent<QuitScript>();
            GameObject panel = Child("QuitPanel", canvas);
            panel.SetActive(false);
            quit.quitPanel = panel;
            Label("QuitText", panel, "Quit the game?");
            MakeButton("Yes", panel, "Yes", quit.OnClickYes);
            MakeButton("No", panel, "No", quit.OnClickNo);
            MakeButton("Quit", canvas, "Quit", quit.OpenQuitPanel);

            // The level's exit button: it raises the game's Back flag through the Exit script's
            // private OnClick (by SendMessage, as a button's event can), and LevelGUIScript loads the Menu.
            Button exit = MakeButton("Exit", canvas, "Exit", null);
            exit.gameObject.AddComponent<Exit>();
            LevelGUIScript levelGui = exit.gameObject.AddComponent<LevelGUIScript>();
            exit.onClick.AddListener(delegate { exit.gameObject.SendMessage("OnClick"); });
            exit.onClick.AddListener(levelGui.ExitOnClick);

            // The screen frame; its textures are assigned before it wakes up and builds the frame.
            GameObject frame = new GameObject("ScreenGUI");
            frame.SetActive(false);
            ScreenGUI screenGui = frame.AddComponent<ScreenGUI>();
            screenGui.LeftBorder = Assets.Texture("LeftBorder");
            screenGui.RightBorder = Assets.Texture("RightBorder");
            screenGui.TopBorder = Assets.Texture("TopBorder");
            screenGui.BottomBorder = Assets.Texture("BottomBorder");
            screenGui.TopLeftBorder = Assets.Texture("TopLeftBorder");
            screenGui.TopRightBorder = Assets.Texture("TopRightBorder");
            screenGui.BottomLeftBorder = Assets.Texture("BottomLeftBorder");
            screenGui.BottomRightBorder = Assets.Texture("BottomRightBorder");
            screenGui.ScreenKey = Assets.Texture("ScreenKey");
            screenGui.Inventory = Assets.Texture("InventoryFrame");
            screenGui.InfoBorder = Assets.Texture("InfoBorder");
            screenGui.activeColor = Color.white;
            frame.SetActive(true);

            new GameObject("VirtualJoystick").AddComponent<VirtualJoystickRegion>();

            // A textured backdrop mesh whose texture offset MaterialCorrection fixes on each turn.
            GameObject backdrop = new GameObject("Backdrop");
            Material backdropMaterial = new Material(Shader.Find("Diffuse"));
            backdropMaterial.name = "Backdrop";
            backdropMaterial.mainTexture = Assets.Texture("Backdrop");
            backdrop.AddComponent<MeshRenderer>().sharedMaterial = backdropMaterial;
            backdrop.AddComponent<MaterialCorrection>();

            // A one-shot sound: it plays on awake and AudioSourceController removes it when the clip ends.
            GameObject oneShot = new GameObject("OneShot");
            AudioSource source = oneShot.AddComponent<AudioSource>();
            source.clip = Assets.Clip("LevelStart");
            source.Play();
            oneShot.AddComponent<AudioSourceController>();

            // The level, baked into the scene as the editor did (MapLoad.Build), after the named objects exist.
            MapLoad mapLoad = new GameObject("MapLoad").AddComponent<MapLoad>();
            mapLoad.levelIndex = levelIndex;
            mapLoad.tilePath = TilePath;
            mapLoad.Build();

            Driver();
        }

        static void BuildMenu()
        {
            GameObject canvas = Common(false);
            MenuScript menu = new GameObject("MenuScript").AddComponent<MenuScript>();

            // Four panels of five level buttons; MenuScript shows the selected panel.
            menu.levelpanels = new List<GameObject>();
            List<Button> levelButtons = new List<Button>();
            for (int p = 0; p < 4; p++)
            {
                GameObject panel = Child("LevelPanel" + (p + 1), canvas);
                menu.levelpanels.Add(panel);
                for (int k = 1; k <= 5; k++)
                {
                    int level = p * 5 + k;
                    levelButtons.Add(MakeButton("ButtonLevel" + level, panel, "Level " + level, delegate { menu.OnClickLevel(level); }));
                }
            }
            menu.prevButton = MakeButton("Prev", canvas, "<", menu.OnClickPrev);
            menu.nextButton = MakeButton("Next", canvas, ">", menu.OnClickNext);
            MakeButton("Start", canvas, "Start", menu.OnClickStart);
            MakeButton("Settings", canvas, "Settings", menu.OnClickSettings);
            MakeButton("Web", canvas, "Web", menu.OnClickHtml);
            MakeButton("Exit", canvas, "Exit", menu.OnClickExit);

            MainSetup setup = new GameObject("MainSetup").AddComponent<MainSetup>();
            setup.levelButton = levelButtons;
            new GameObject("CallAds").AddComponent<CallAds>();

            Driver();
        }

        static void BuildSettings()
        {
            GameObject canvas = Common(false);

            // MenuScript is the fuller twin of SettingsScript: the controls call its handlers. It pages
            // no level panels here; its paging buttons exist only for its Start.
            MenuScript menu = new GameObject("MenuScript").AddComponent<MenuScript>();
            menu.levelpanels = new List<GameObject>();
            GameObject paging = new GameObject("LevelPaging");
            paging.SetActive(false);
            menu.prevButton = MakeButton("Prev", paging, "<", menu.OnClickPrev);
            menu.nextButton = MakeButton("Next", paging, ">", menu.OnClickNext);

            SettingsSetup setup = new GameObject("SettingsSetup").AddComponent<SettingsSetup>();
            setup.Low = MakeToggle("Low", canvas, "Low graphics");
            setup.High = MakeToggle("High", canvas, "High graphics");
            Group(new Toggle[] { setup.Low, setup.High }, new int[] { 0, 1 }, menu.OnClickGfx);

            setup.ZoomSlider = Child("ZoomSlider", canvas).AddComponent<Slider>();
            setup.ZoomSlider.maxValue = 4f;
            setup.ZoomSlider.onValueChanged.AddListener(menu.OnZoom);

            setup.VJLeft = MakeToggle("VJLeft", canvas, "Joystick left");
            setup.VJRight = MakeToggle("VJRight", canvas, "Joystick right");
            setup.VJFollow = MakeToggle("VJFollow", canvas, "Joystick follows");
            setup.VJNone = MakeToggle("VJNone", canvas, "No joystick");
            Group(new Toggle[] { setup.VJLeft, setup.VJNone, setup.VJFollow, setup.VJRight }, new int[] { 0, 1, 2, 3 }, menu.OnJoy);

            setup.SoundFxCheck = MakeToggle("SoundFxCheck", canvas, "Sound effects");
            setup.SoundFxCheck.onValueChanged.AddListener(menu.OnSfx);
            setup.MusicOnCheck = MakeToggle("MusicOnCheck", canvas, "Music");
            setup.MusicOnCheck.onValueChanged.AddListener(menu.OnMusic);

            MakeButton("Save", canvas, "Save", menu.OnClickSaveSettings);
            MakeButton("Back", canvas, "Back", menu.OnClickMainMenu);
            MakeButton("HighScore", canvas, "High scores", menu.OnClickHighScore);

            Driver();
        }

        static void BuildHighScore()
        {
            GameObject canvas = Common(false);
            SetupHighScoreScript table = new GameObject("SetupHighScore").AddComponent<SetupHighScoreScript>();
            table.HighScores = ScoreTexts(canvas);
            table.NewHighScore = Label("LastScore", canvas, "0");
            MakeButton("Reset", canvas, "Reset", table.OnResetHighScore);
            Button back = MakeButton("Back", canvas, "Back", null);
            LevelGUIScript levelGui = back.gameObject.AddComponent<LevelGUIScript>();
            back.onClick.AddListener(levelGui.ExitOnClick);

            Driver();
        }

        static void BuildNewHighScore()
        {
            GameObject canvas = Common(false);
            SetupHighScoreScript table = new GameObject("SetupHighScore").AddComponent<SetupHighScoreScript>();
            table.HighScores = ScoreTexts(canvas);
            // The score label holds the number only, as SaveHighScore parses it.
            Text score = Label("NewHighScore", canvas, "0");
            table.NewHighScore = score;

            NewHighScoreScript entry = new GameObject("NewHighScoreScript").AddComponent<NewHighScoreScript>();
            entry.HighScore = score;
            // The name input field: its Text is what the player types.
            GameObject field = Child("NameField", canvas);
            entry.Name = Label("Name", field, "");
            MakeButton("Save", canvas, "Save", entry.SaveHighScore);

            Driver();
            InputText = entry.Name;
        }

        static List<Text> ScoreTexts(GameObject canvas)
        {
            List<Text> texts = new List<Text>();
            for (int i = 1; i <= 10; i++)
            {
                texts.Add(Label("HighScore" + i, canvas, ""));
            }
            return texts;
        }

        /// <summary>
        /// Of a toggle group only one is on: turning one on turns the others off and calls the handler
        /// with that toggle's value.
        /// </summary>
        static void Group(Toggle[] toggles, int[] values, UnityAction<int> handler)
        {
            for (int i = 0; i < toggles.Length; i++)
            {
                Toggle toggle = toggles[i];
                int value = values[i];
                ToggleGroups[toggle] = toggles;
                toggle.onValueChanged.AddListener(delegate(bool on)
                {
                    if (!on)
                    {
                        return;
                    }
                    foreach (Toggle other in toggles)
                    {
                        if (other != toggle)
                        {
                            other.isOn = false;
                        }
                    }
                    handler(value);
                });
            }
        }

        static GameObject Child(string name, GameObject parent)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        static Text Label(string name, GameObject parent, string text)
        {
            Text label = Child(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        static Button MakeButton(string name, GameObject parent, string label, UnityAction onClick)
        {
            Button button = Child(name, parent).AddComponent<Button>();
            Label("Text", button.gameObject, label);
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button;
        }

        static Toggle MakeToggle(string name, GameObject parent, string label)
        {
            Toggle toggle = Child(name, parent).AddComponent<Toggle>();
            Label("Label", toggle.gameObject, label);
            return toggle;
        }
    }
}
