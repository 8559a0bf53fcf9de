/*
 * Shows a quit-confirmation panel while the game is paused and turns the answer into a game mode:
 * No resumes play and Yes sets the mode to Dead.
 */
using UnityEngine;
using Platformer;

public class QuitScript : MonoBehaviour {

    public GameObject quitPanel;
	// Use this for initialization
	void Start () {
	
        if (quitPanel != null)
        {
            // The panel is shared through PlatformerGame.QuitPanel and starts hidden.
            PlatformerGame.QuitPanel = quitPanel;
            quitPanel.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
        if (PlatformerGame._gameMode == PlatformerGame.GameMode.Paused && !quitPanel.activeSelf)
        {
            quitPanel.SetActive(true);
        }
	}

    public void OpenQuitPanel()
    {
        quitPanel.SetActive(true);
        PlatformerGame._gameMode = PlatformerGame.GameMode.Paused;
    }

    public void OnClickNo()
    {
        quitPanel.SetActive(false);
        PlatformerGame._gameMode = PlatformerGame.GameMode.Playing;
    }

    public void OnClickYes()
    {
        quitPanel.SetActive(false);
        PlatformerGame._gameMode = PlatformerGame.GameMode.Dead;
    }
}
