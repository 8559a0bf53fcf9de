/*
 * Fills the settings screen controls from PlayerPrefs when the scene starts. LoadSettings reads
 * each key that SettingsScript.SaveSettings writes and falls back to defaults when a key is
 * absent. Start then mirrors those values onto the graphics toggles, zoom slider, joystick toggles
 * and sound checkboxes, null-checking most control references.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class SettingsSetup : MonoBehaviour {
    private int Zoom = 0;
	private int Gfx = 0;
	public Toggle Low;
	public Toggle High;
	public Slider ZoomSlider;
	public Toggle VJLeft;
	public Toggle VJRight;
	public Toggle VJFollow;
	public Toggle VJNone;
	public Toggle SoundFxCheck;
	public Toggle MusicOnCheck;
	public bool VJRightValue = false;
	public bool VJFollowValue = false;
	public bool VJEnabledValue = false;
	bool MusicOn = true;
	bool Soundfx = true;
    void Start () 
	{
        // Must run before the control setup below, which reads the fields it fills.
        LoadSettings();
		
		if (Low != null) 
		{
			if (Gfx == 0) {
				Low.isOn = true;
			} else {
				Low.isOn = false;
			}
		}
		
		
		if (High != null) 
		{
			if (Gfx == 1) {
				High.isOn = true;
			} else {
				High.isOn = false;
			}
		}
		
		
		if (ZoomSlider != null) {
			ZoomSlider.value = Zoom;
		}
		
		
		// Only one joystick toggle is switched on, chosen in the order right, follow, none, left;
		// VJRight 0, VJFollow 0 and JoyEnabled 1 select VJLeft. Only VJRight is null-checked here.
		if (VJRight != null && VJRightValue == true) {
			VJRight.isOn = true;
		} else if (VJFollowValue == true) {
			VJFollow.isOn = true;
		} else if (VJEnabledValue == false) {
			VJNone.isOn = true;
		} else {
			VJLeft.isOn = true;
		}
		
		
		// Both checkboxes are cleared first and turned on below only when the loaded value is
		// true, so each ends matching its setting.
		if (SoundFxCheck != null) {
			SoundFxCheck.isOn = false;
		}
		
		
		
		
		if (MusicOnCheck != null) {
			MusicOnCheck.isOn = false;
		}
		
		
		
		if (SoundFxCheck != null) {
			if (Soundfx == true)
				SoundFxCheck.isOn = true;
		}
		if (MusicOnCheck != null) {
			if (MusicOn == true)
				MusicOnCheck.isOn = true;
		}
		
    }
	
	void Update () {
	
	}
    public void LoadSettings()
    {
        if (PlayerPrefs.HasKey("GfxNew"))
        {
            Gfx = PlayerPrefs.GetInt("GfxNew");
        }
        else
        {
            // Absent keys get defaults: Gfx 1, Zoom 0, sound and music on, follow off, right side
            // on, joystick enabled.
            Gfx = 1;	// 0 is low, 1 is high
        }
        if (PlayerPrefs.HasKey("Zoom"))
        {
            Zoom = PlayerPrefs.GetInt("Zoom");
        }
        else
        {
            Zoom = 0;
        }

        if (PlayerPrefs.HasKey("Soundfx")) {
			// A stored 0 reads as false and any other integer as true.
			Soundfx = Convert.ToBoolean(PlayerPrefs.GetInt ("Soundfx"));
		} else
		{
			Soundfx = true;
		}
		if (PlayerPrefs.HasKey("MusicOn")) {
			MusicOn = Convert.ToBoolean(PlayerPrefs.GetInt ("MusicOn"));

			
		} else
		{
			MusicOn = true;
		}
		
		if (PlayerPrefs.HasKey("VJFollow"))
        {
            VJFollowValue  = Convert.ToBoolean(PlayerPrefs.GetInt("VJFollow"));              
        }
        else
        {
            VJFollowValue = false;
        }
        if (PlayerPrefs.HasKey("VJRight"))
        {
            VJRightValue  = Convert.ToBoolean(PlayerPrefs.GetInt("VJRight"));            
        }
        else
        {
            VJRightValue = true;
        }
        if (PlayerPrefs.HasKey("JoyEnabled"))
        {
            VJEnabledValue = Convert.ToBoolean(PlayerPrefs.GetInt("JoyEnabled"));
        }
        else
        {            
            VJEnabledValue = true;
        }
    }
}
