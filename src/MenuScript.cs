/*
 * Drives the menu and settings scenes: level selection across paged panels, scene navigation, and
 * audio, joystick, zoom and graphics options saved to PlayerPrefs. Start loads the saved settings,
 * preselects the highest unlocked level and opens the panel that holds it. Level clicks only
 * recolor buttons and remember the level's scene name; OnClickStart resets the shared game state,
 * takes the level number from that name and loads the scene of the same name. The settings
 * handlers change fields or joystick statics, which SaveSettings then writes out.
 */
using UnityEngine;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;
using Platformer;
using UnityEngine.UI;
using System;


public class MenuScript : MonoBehaviour {
	
	public static int _score;
	public static int _firef;
	public static int _lv;
	
	private int Gfx;
	private int Zoom;
	private bool MusicOn;
	private bool Soundfx;
	private int selectedPanel;
	
    public List<GameObject> levelpanels;
    private string _selectedLevel = "Level0";
    private int _selectedLevelIndex;
    public Button prevButton;
    public Button nextButton;
	
	void Start () {
        // The saved settings, with SettingsSetup's defaults, so SaveSettings keeps what no control changed.
        Gfx = PlayerPrefs.GetInt("GfxNew", 1);
        Zoom = PlayerPrefs.GetInt("Zoom", 0);
        MusicOn = PlayerPrefs.GetInt("MusicOn", 1) != 0;
        Soundfx = PlayerPrefs.GetInt("Soundfx", 1) != 0;
        resetButtons();
        int maxLevel = GetMaxLevel();
        int selectedLevelIndex = 0;


        // The highest unlocked level is preselected and copied into the shared map state as the
        // current level.
        selectedLevelIndex = maxLevel;

        if (selectedLevelIndex > 20)
            selectedLevelIndex = 20;
        MapLoad.gMapState._currentlevel = selectedLevelIndex;

        SetLevel(selectedLevelIndex);

        // Five levels per panel: levels 1-5 open panel 0, level 7 opens panel 1, level 20 opens
        // panel 3.
        selectedPanel = (selectedLevelIndex - 1) / 5;
        SetNextPrev();
		
	}

    /// <summary>
    /// Prev is disabled on panel 0 and Next from panel 3 onward, so these buttons keep
    /// selectedPanel within 0 to 3.
    /// </summary>
    private void SetNextPrev()
    {
        if (selectedPanel < 1)
        {
            prevButton.interactable = false;
        }
        else
        {
            prevButton.interactable = true;
        }

        if (selectedPanel > 2)
        {
            nextButton.interactable = false;
        }
        else
        {
            nextButton.interactable = true;
        }

    }

    public void OnClickNext()
    {
        levelpanels[selectedPanel].SetActive(false);
        selectedPanel++;
        levelpanels[selectedPanel].SetActive(true);
        SetNextPrev();
    }
    public void OnClickPrev()
    {
        levelpanels[selectedPanel].SetActive(false);
        selectedPanel--;
        levelpanels[selectedPanel].SetActive(true);
        SetNextPrev();
    }
	
	public int GetMaxLevel()
    {
        int maxlevel = 1;
        if (PlayerPrefs.HasKey("MaxLevel"))
        {
            maxlevel = PlayerPrefs.GetInt("MaxLevel");
        }

        if (maxlevel < 0)
            maxlevel = 1;

        if (maxlevel > 20)
            maxlevel = 20;

        return maxlevel;
    }
	
	void Update () {
		
		// catch the back button in case we don't have a banner
		if (Input.GetKeyDown(KeyCode.Escape))
			{
			
			// Escape quits from the Menu scene and returns to the Menu scene from any other scene.
			if (Application.loadedLevelName == "Menu")
			{
				Application.Quit();
				
			}
		
			
			else
			{
			
				Application.LoadLevel("Menu");
			
			}
				
			
				
			}
        // Each frame all panels are hidden and then only the one at selectedPanel is shown, so
        // visibility follows that index.
        foreach (GameObject panel in levelpanels)
        {
            panel.SetActive(false);
        }


        if (levelpanels.Count > 0)
        {
            levelpanels[selectedPanel].SetActive(true);
        }
	}
	
	public void OnClickStart(){
		
		MapLoad.gMapState._lv = 50;
		MapLoad.gMapState._score = 0;
        // The level number is the text after the five-character "Level" prefix, e.g. "Level7"
        // gives 7; if parsing fails, the current level becomes 0.
        Int32.TryParse(_selectedLevel.Substring(5), out MapLoad.gMapState._currentlevel);
		MapLoad.gMapState._firef = 1;
		
		PlatformerGame._gameMode = PlatformerGame.GameMode.NextLevel;

        Application.LoadLevel(_selectedLevel);
		
	}
	
	public void OnClickSettings(){
		
		Application.LoadLevel("Settings");
		
	}
	
	public void OnClickSaveSettings(){
		
		SaveSettings();//save them first
		Application.LoadLevel("Menu");
		
	}
	
	public void OnClickMainMenu(){
		
		Application.LoadLevel("Menu");
		
	}
	
	public void OnClickLevel(int level){
		
		SetLevel(level);
		
	}
	/// <summary>
	/// The selection is stored as a scene name; all twenty level buttons are reset to yellow before
	/// the chosen one is colored blue.
	/// </summary>
	private void SetLevel(int level){
		
		_selectedLevel = "Level" + level;
		
		resetButtons();
		SetButton("ButtonLevel" + level, Color.blue);
		_selectedLevelIndex = level;
		
	}
	
	private void SetButton(string name, Color col){
		
		// Buttons are looked up by object name, so a missing ButtonLevelN object is skipped.
		GameObject buttonObject = GameObject.Find(name);
		if(buttonObject != null){
			
			Text t = buttonObject.GetComponentInChildren<Text>();
			t.color = col;
			
		}
		
	}
	
	private void resetButtons(){
		for(int i = 1 ; i <= 20; i++){
			
			SetButton("ButtonLevel" + i, Color.yellow);
			
		}
		
	}
	
	public void OnClickHtml()
	{
		Application.OpenURL("http://blog.example/");
	
	}
	
	
	public void OnClickHighScore(){
		SaveSettings();
		Application.LoadLevel("HighScore");
	}
	
	
	public void OnClickGfx(int selected)
	{
		Gfx = selected;
	}
	public void OnZoom(float Value)
	{
		// The cast truncates the slider value, e.g. 2.7 becomes 2.
		Zoom = (int)Value;
	}
	public void OnJoy(int Value)
	{
		// Joystick modes: 3 enables it with VJRight on, 0 enables it with VJRight off, 1 disables
		// it, 2 disables it with VJFollow on; any other value changes nothing.
		if (Value == 3)
		{
			VirtualJoystickRegion.VJFollow = false;
			VirtualJoystickRegion.VJRight = true;
			VirtualJoystickRegion.VJEnabled = true;
		}
		else if (Value == 0)
		{
			VirtualJoystickRegion.VJFollow = false;
			VirtualJoystickRegion.VJRight = false;
			VirtualJoystickRegion.VJEnabled = true;
		}
		else if (Value == 1)
		{
			VirtualJoystickRegion.VJRight = false;
			VirtualJoystickRegion.VJFollow = false;
			VirtualJoystickRegion.VJEnabled = false;
		}
		else if (Value == 2)
		{
			VirtualJoystickRegion.VJRight = false;
			VirtualJoystickRegion.VJFollow = true;
			VirtualJoystickRegion.VJEnabled = false;
		}
	}
	public void OnMusic(bool Value){
		
		// A call with the current value returns early, so the music is not restarted.
		if (MusicOn == Value)
			return;
		
		MusicOn = Value;
		
		ContentManager content = new ContentManager(null, null);
		
		if (MusicOn){
			MediaPlayer.IsRepeating = true;
			MediaPlayer.Play(content.Load<Song>("Sounds/Music"));
		}else{
			MediaPlayer.IsRepeating = false;
			MediaPlayer.Stop();
		
			
		}
	}
	public void OnSfx(bool Value)
	{
		Soundfx = Value;
	}
	public void OnClickExit(){
		Application.Quit();
	}
	
	public void SaveSettings()
	{
		// Booleans are stored as 0 or 1; Start reads MusicOn and Soundfx back as nonzero checks.
		PlayerPrefs.SetInt("JoyEnabled",System.Convert.ToInt16(VirtualJoystickRegion.VJEnabled));
		PlayerPrefs.SetInt("VJRight",System.Convert.ToInt16(VirtualJoystickRegion.VJRight));
		PlayerPrefs.SetInt("VJFollow",System.Convert.ToInt16(VirtualJoystickRegion.VJFollow));
		PlayerPrefs.SetInt("MusicOn",System.Convert.ToInt16(MusicOn));
		PlayerPrefs.SetInt("Soundfx",System.Convert.ToInt16(Soundfx));
		PlayerPrefs.SetInt("Zoom",System.Convert.ToInt16(Zoom));
		PlayerPrefs.SetInt("GfxNew",System.Convert.ToInt16(Gfx));
	}
}
