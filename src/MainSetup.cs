/*
 * Labels and unlocks the level-select buttons from saved progress, and shows one interstitial ad.
 * Start builds twenty index-aligned name/value entries and reads the highest unlocked level and a
 * per-level stars string from PlayerPrefs. For each level it sums that level's ten star digits
 * into a grade suffix, and enables the level's button only when the level is unlocked. Update
 * requests an interstitial on its first frame and shows it once it reports ready.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class MainSetup : MonoBehaviour
{
    public List<string> SettingsName;
    public List<int> SettingsValue;

    public List<Button> levelButton;
	
	/// <summary>
	/// A request is made only while _AdInterReq is false, and a display only while
	/// _AdInterDisplayed is false, so each happens once per scene load.
	/// </summary>
	private bool _AdInterReq = false;
	private bool _AdInterDisplayed = false;
	private bool _AdInterError = false;
	
    void Start()
    {
	 _AdInterReq = false;
	_AdInterDisplayed = false;
	_AdInterError = false;
        // New lists replace any values set in the Inspector; entry k holds level k+1.
        SettingsValue = new List<int>();
        SettingsName = new List<string>();
        SettingsName.Add("Level 1");
        SettingsValue.Add(1);

        SettingsName.Add("Level 2");
        SettingsValue.Add(2);

        SettingsName.Add("Level 3");
        SettingsValue.Add(3);
        SettingsName.Add("Level 4");
        SettingsValue.Add(4);

        SettingsName.Add("Level 5");
        SettingsValue.Add(5);
        SettingsName.Add("Level 6");
        SettingsValue.Add(6);

        SettingsName.Add("Level 7");
        SettingsValue.Add(7);
        SettingsName.Add("Level 8");
        SettingsValue.Add(8);

        SettingsName.Add("Level 9");
        SettingsValue.Add(9);
        SettingsName.Add("Level 10");
        SettingsValue.Add(10);

        SettingsName.Add("Level 11");
        SettingsValue.Add(11);

        SettingsName.Add("Level 12");
        SettingsValue.Add(12);

        SettingsName.Add("Level 13");
        SettingsValue.Add(13);

        SettingsName.Add("Level 14");
        SettingsValue.Add(14);

        SettingsName.Add("Level 15");
        SettingsValue.Add(15);

        SettingsName.Add("Level 16");
        SettingsValue.Add(16);

        SettingsName.Add("Level 17");
        SettingsValue.Add(17);

        SettingsName.Add("Level 18");
        SettingsValue.Add(18);

        SettingsName.Add("Level 19");
        SettingsValue.Add(19);
        SettingsName.Add("Level 20");
        SettingsValue.Add(20);
		
		int maxlevel = GetMaxLevel();
        string maxStars = GetStars();
		
        int i = 1;
		int ht = Screen.height/17;
		foreach (string name in SettingsName)
        {
            string levelName = name;
    
            // Each level owns ten characters of the stars string: level i reads indices (i-1)*10
            // to (i-1)*10+9, so level 3 sums characters 20 to 29.
            int start = ((i - 1) * 10);
            int starsscore = 0;
            for (int j = start; j < start + 10; j++)
            {
                int score = 0;
                // A character that is not a digit, such as the default space, fails to parse and
                // adds 0.
                Int32.TryParse(maxStars.Substring(j, 1), out score);
                starsscore += score;
            }       
            

                // Grade from the summed stars: 1-9 gives C, 10-19 B, 20-26 A, 27 or more a star; a
                // sum of 0 adds no suffix.
                if (starsscore > 0 && starsscore < 10)
                {
                    levelName += " (C)";
                }
                else if (starsscore >= 10 && starsscore < 20)
                {
                    levelName += " (B)";
                }
                else if (starsscore >= 20 && starsscore < 27)
                {
                    levelName += " (A)";
                }
                else if (starsscore >= 27)
                {
                    
                    levelName += " (*)";
                    
                }

            bool unlocked = true;
            if (i > maxlevel)
            {
                unlocked = false;
            }
            // Button i-1 belongs to level i, so levelButton needs an entry for every one of the
            // twenty levels; a null entry is skipped.
            Button lb = levelButton[i-1];
            if(lb != null)
            {
                Text text = lb.GetComponentInChildren<Text>();
                text.text = levelName;
                lb.interactable = unlocked;
            }
            
            i++;
        }
    }

    public int GetMaxLevel()
    {
        int maxlevel = 1;
        if (PlayerPrefs.HasKey("MaxLevel"))
        {
            maxlevel = PlayerPrefs.GetInt("MaxLevel");
        }
        // Negative saved values become 1 and values above 20 are capped at 20.
        if (maxlevel < 0)
            maxlevel = 1;

        if (maxlevel > 20)
            maxlevel = 20;

        return maxlevel;
    }

    public string GetStars()
    {
        int starscore = 1;
        // With no saved string the default is 200 spaces, ten per level for twenty levels, which
        // parse as 0 stars for every level.
        string maxStars = new string(' ', 200);
        if (PlayerPrefs.HasKey("Stars"))
        {
            maxStars = PlayerPrefs.GetString("Stars");
        }
        return maxStars;
    }
	
	void Update()
	{

if (_AdInterReq == false) 
 {
 			AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_ID");
			_AdInterReq = true;
			_AdInterDisplayed = false;
            }

if ((_AdInterDisplayed == false) && AdMobAndroid.isInterstitalReady())
 {
			AdMobAndroid.displayInterstital();
			_AdInterDisplayed = true;
 }

	}
}
