/*
 * Shows a ten-slot high score table from PlayerPrefs, keyed by slot index followed by "HScore",
 * "HScoreDifficulty" or "HScoreName", plus the latest score from MapLoad.gMapState.
 * OnResetHighScore overwrites all ten slots and reruns Start to redraw the table.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class SetupHighScoreScript : MonoBehaviour {

    public Text NewHighScore;
    public List<Text> HighScores = new List<Text>();
	void Start () 
    {
        // HighScores needs at least ten Text entries; slot i is shown numbered from 1, so an empty
        // slot 0 prints "1) UNK = 0".
        for (int i = 0; i < 10; i++)
        {
            string name = string.Empty;            
            int score = 0;
            int difficulty = 0;

            GetScore(i, out name, out score, out difficulty);
            HighScores[i].text = string.Format("{0}) {1} = {2}",(i+1), name, score);
        }

        if (NewHighScore != null)
        {
            NewHighScore.text = MapLoad.gMapState._score.ToString();
        }
	}
	
	void Update () {
	}
    private void GetScore(int index, out string name, out int score, out int difficulty)
    {
        // The defaults cover a missing score key; when that key exists, the difficulty and name
        // are read without checking their own keys.
        score = 0; difficulty = 0; name = "UNK";
        if (PlayerPrefs.HasKey(index.ToString() + "HScore"))
        {
            score = PlayerPrefs.GetInt(index.ToString() + "HScore");            
            difficulty = PlayerPrefs.GetInt(index.ToString() + "HScoreDifficulty");            
            name = PlayerPrefs.GetString(index.ToString() + "HScoreName");                        
        }
    }
    public void OnResetHighScore()
    {
        for (int i = 0; i < 10; i++)
        {
            PlayerPrefs.SetString(i.ToString() + "HScoreName", "UNK");
            PlayerPrefs.SetInt(i.ToString() + "HScore",0);
            PlayerPrefs.SetInt(i.ToString()+"HScoreDifficulty", 0);
        }
        Start();
    }
}

internal class EmptyHelper {
}
