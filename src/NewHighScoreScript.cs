/*
 * Saves an entered score into a ten-entry high-score table in PlayerPrefs and returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class NewHighScoreScript : MonoBehaviour {

	
	public Text HighScore;
	public Text Name;
	
	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	public void SaveHighScore()
	{
		int NewPoints;
		
		string NewName;
		// An empty name is saved as UNK, and score text that fails to parse as an integer records
		// 0.
		if(string.IsNullOrEmpty(Name.text))
		NewName = "UNK";
		else
		NewName = Name.text;
		
		Int32.TryParse(HighScore.text,out NewPoints);
		
		AddScore(NewName,NewPoints,0);
		Platformer.PlatformerGame._gameMode = Platformer.PlatformerGame.GameMode.Nothing;
	
		Application.LoadLevel("Menu");
		
		
	}
	
	
	/// <summary>
	/// Inserts by carrying an entry down slots 0-9: a stored score strictly lower than the carried
	/// one is replaced and becomes the carried entry, and an empty slot takes the carried entry,
	/// after which 0/UNK entries fill the later slots. E.g. stored 50, 30 and new 40: slot 0 keeps
	/// 50, slot 1 takes 40, slot 2 takes 30, and slots 3-9 get 0/UNK.
	/// </summary>
	void AddScore(string name, int score, int difficulty)
        {
           
            int TempPoints = score;
            int TempDifficulty = difficulty;
            string TempName = name;
            for (int i = 0; i < 10; i++)
            {
                int StorePoints;
                int StoreDifficulty;
                string StoreName;


                if (PlayerPrefs.HasKey(i + "HScore"))
                {


                if(PlayerPrefs.GetInt(i+"HScore") < TempPoints)
                {

                        StorePoints = PlayerPrefs.GetInt(i + "HScore");
                        StoreDifficulty = PlayerPrefs.GetInt(i + "HScoreDifficulty");
                        StoreName = PlayerPrefs.GetString(i + "HScoreName");

                        PlayerPrefs.SetString(i + "HScoreName", TempName);
                        PlayerPrefs.SetInt(i + "HScoreDifficulty", TempDifficulty);
                        PlayerPrefs.SetInt(i + "HScore",TempPoints);
                        TempPoints = StorePoints;

                        TempDifficulty = StoreDifficulty;
                        TempName = StoreName;
                }
                }
                else
                {
                    PlayerPrefs.SetString(i + "HScoreName", TempName);
                    PlayerPrefs.SetInt(i + "HScore",TempPoints);
                    PlayerPrefs.SetInt(i + "HScoreDifficulty", TempDifficulty);
                    TempPoints = 0;
                    TempDifficulty = 0;
                    TempName = "UNK";

                }

            }
        }
	
	
}
