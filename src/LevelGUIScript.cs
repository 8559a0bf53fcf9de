using UnityEngine;
using UnityEngine.UI;

public class LevelGUIScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

// run this on exit button click
	public void ExitOnClick()
	{
		// Loads the scene named "Menu"; it must be listed in the build settings.
		Application.LoadLevel("Menu");
	
	}
}
