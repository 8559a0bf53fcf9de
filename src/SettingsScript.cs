/*
 * Drives menu and settings screen buttons in Unity UI. It pages through level panels with Next and
 * Prev buttons, starts a level by seeding MapLoad.gMapState and loading the scene, and plays or
 * stops music. It records the joystick layout in VirtualJoystickRegion's static flags and writes
 * the choices to PlayerPrefs. Gfx, Zoom, MusicOn and Soundfx live in this instance until
 * SaveSettings stores them under the keys SettingsSetup.LoadSettings reads back. In Update, Escape
 * quits from the Menu scene and returns to Menu from any other scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class SettingsScript : MonoBehaviour {
	public static int _score;
	public static int _firef;
	public static int _lv;
	private int Gfx;
	private int Zoom;
	
	private bool MusicOn;
	private bool Soundfx;
	
	void Start () 
	{
	}
	/// <summary>
	/// Index into levelpanels of the panel now shown; the list must hold at least four panels,
	/// since the index can reach 3.
	/// </summary>
	int selectedPanel = 0;
	public List<GameObject> levelpanels;

	public Button prevButton;
	public Button nextButton;

	/// <summary>
	/// Prev is disabled on panel 0 and Next from panel 3 up, so with the buttons as the only input
	/// the index stays in 0..3; at 1 or 2 both are enabled.
	/// </summary>
	void SetNextPrev() {
		if(selectedPanel <1) {
			prevButton.interactable = false;
		}
		else {
			prevButton.interactable = true;
		}
		
		if(selectedPanel > 2) {
			nextButton.interactable = false;
		} else {
			nextButton.interactable = true;
		}
	}
	public void OnClickNext()
	{
		// Hides the current panel before moving; there is no bounds check here, so the limits rely
		// on SetNextPrev having disabled the button at either end.
		levelpanels [selectedPanel].SetActive (false);
		selectedPanel++;
		levelpanels [selectedPanel].SetActive (true);
		SetNextPrev ();
	}
	public void OnClickPrev()
	{
		levelpanels [selectedPanel].SetActive (false);
		selectedPanel--;
		levelpanels [selectedPanel].SetActive (true);
		SetNextPrev ();
	}
    public int GetMaxLevel()
    {
        // Default is 1; a stored value below 0 becomes 1 and one above 20 becomes 20 (35 returns
        // 20), while a stored 0 passes through unchanged.
        int MaxLvl = 1;
        if (PlayerPrefs.HasKey("MaxLevel"))
        {
            MaxLvl = PlayerPrefs.GetInt("MaxLevel");
        }
        if (MaxLvl < 0)
            MaxLvl = 1;
        if (MaxLvl > 20)
            MaxLvl = 20;

        return MaxLvl;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Application.loadedLevelName == "Menu")
            {
                Application.Quit();               
            }
            else
            {
                Application.LoadLevel("Menu");
            }
        }
    }
	/// <summary>
	/// Scene name that also carries the level number: OnClickStart parses the text after its first
	/// five characters, so "Level0" gives 0.
	/// </summary>
	private string _selectedLevel ="Level0";
	int _selectedLevelIndex =0;
	public void OnClickStart() 
    {
		MapLoad.gMapState._lv = 50;
		MapLoad.gMapState._score = 0;		
		// Substring(5) drops the five-letter "Level" prefix; if the remainder is not an integer,
		// TryParse writes 0 into _currentlevel.
		int.TryParse (_selectedLevel.Substring (5), out MapLoad.gMapState._currentlevel);

		MapLoad.gMapState._firef = 1;
		// Game mode and map state are set before LoadLevel so they are in place when the scene
		// switches.
		Platformer.PlatformerGame._gameMode = Platformer.PlatformerGame.GameMode.NextLevel;
        Application.LoadLevel(_selectedLevel);
       
	}

    public void OnClickSettings()
    {
        Application.LoadLevel("Settings");
    }
    public void OnClickSaveSettings()
    {
        SaveSettings();
        Application.LoadLevel("Menu");
    }
    public void OnClickMainMenu()
    {
        Application.LoadLevel("Menu");
    }

	void SetButton(string name, Color col )
	{
		GameObject byNameGameObj = GameObject.Find (name);
		if (byNameGameObj != null )
		{
			// Takes the first Text on the object or its children and recolours it; a name that
			// finds no object is ignored.
			Text mtext = byNameGameObj.GetComponentInChildren<Text>();
			mtext.color = col;
		}
	}
    public void OnClickHtml()
    {
        Application.OpenURL("http://blog.example/");
    }
    public void OnClickHighScore() 
    {
		SaveSettings ();
        Application.LoadLevel("HighScore");
    }
   
	public void OnClickGfx(int selected) {
		Gfx = selected;
	}
	public void OnZoom(float Value)
	{
		// The slider value is truncated toward zero, so 2.7 stores 2.
		Zoom = (int)Value;		
	}
	public void OnJoy(int Value)
	{
		// Option 0 enables the joystick with VJRight off, 3 enables it with VJRight on, 1 turns
		// all three flags off, 2 sets only VJFollow; other values leave the flags unchanged.
		if (Value == 3)
		{
				VirtualJoystickRegion.VJFollow = false;
				VirtualJoystickRegion.VJRight = true;		
				VirtualJoystickRegion.VJEnabled = true;	
		} else if (Value == 0)
		{
			VirtualJoystickRegion.VJFollow = false;
			VirtualJoystickRegion.VJRight = false;		
			VirtualJoystickRegion.VJEnabled = true;	

		}else if (Value == 1)
		{
			VirtualJoystickRegion.VJRight = false;
			VirtualJoystickRegion.VJFollow = false;			
			VirtualJoystickRegion.VJEnabled = false;		
		}else if (Value == 2)
		{
			VirtualJoystickRegion.VJRight = false;
			VirtualJoystickRegion.VJFollow = true;			
			VirtualJoystickRegion.VJEnabled = false;		
		}
	}
	public void OnMusic(bool Value)
	{		
		// Returns early when the value is unchanged, so a repeated toggle event neither restarts
		// nor stops the song.
		if (MusicOn == Value)
			return;
		
		
		MusicOn = Value;
		Microsoft.Xna.Framework.Content.ContentManager Content = new Microsoft.Xna.Framework.Content.ContentManager(null, null);
		if (MusicOn == true) {
			Microsoft.Xna.Framework.Media.MediaPlayer.IsRepeating = true;
			Microsoft.Xna.Framework.Media.MediaPlayer.Play(Content.Load<Microsoft.Xna.Framework.Media.Song>("Sounds/Music"));
		} else {
			Microsoft.Xna.Framework.Media.MediaPlayer.IsRepeating = false;
			Microsoft.Xna.Framework.Media.MediaPlayer.Stop();
		}
	}
	public void OnSfx(bool Value)
	{	
		Soundfx = Value;
	}
	
    public void OnClickExit() 
    {
        Application.Quit();
    }
    public void SaveSettings()
    {
        // Booleans are stored as 0 or 1 via Convert.ToInt16; Zoom and Gfx pass through ToInt16 as
        // well, which throws OverflowException outside -32768..32767.
        PlayerPrefs.SetInt("JoyEnabled",Convert.ToInt16(VirtualJoystickRegion.VJEnabled));
        PlayerPrefs.SetInt("VJRight", Convert.ToInt16(VirtualJoystickRegion.VJRight));
        PlayerPrefs.SetInt("VJFollow", Convert.ToInt16(VirtualJoystickRegion.VJFollow));
		PlayerPrefs.SetInt ("MusicOn", Convert.ToInt16(MusicOn));
		PlayerPrefs.SetInt ("Soundfx", Convert.ToInt16(Soundfx));
		PlayerPrefs.SetInt ("Zoom", Convert.ToInt16(Zoom));
		PlayerPrefs.SetInt ("GfxNew", Convert.ToInt16(Gfx));
       
    }
}
