using UnityEngine;

public class Exit : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	/// <summary>
	/// Raises the shared Back flag, which the game loop reads as a back request.
	/// </summary>
	void OnClick()
	{
		XNATest.game._control.Back = true;
	}
}
