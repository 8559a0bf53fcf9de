/*
 * Reapplies a tiny texture offset to this object's material at start and again whenever the screen
 * orientation changes.
 */
using UnityEngine;

public class MaterialCorrection : MonoBehaviour {

	ScreenOrientation _orient;
	MeshRenderer _rend;
	Material _mat;

	// Use this for initialization
	void Start () {
	
		_orient = UnityEngine.Screen.orientation;
		_rend = GetComponent<MeshRenderer>();
		_mat = _rend.material;
		Correct ();
	}
	
	// Update is called once per frame
	void Update () {
		// The orientation seen last is compared with the current one each frame.
		if (_orient != UnityEngine.Screen.orientation)
			{
				_orient =UnityEngine.Screen.orientation;
				
				Correct();
				
			}
	}
	
	void Correct()
	{
		Vector2 offset = new Vector2(0.00001f,-0.00001f);
		_mat.mainTextureOffset = offset;
	}
}
