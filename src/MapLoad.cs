/*
 * Puts a level's MapState into play as the shared MapLoad.gMapState and builds it into the scene.
 * Creating the component points gLoad at it. Start then makes its _mapState global, sets up the
 * game screen's camera, starts looping music only when no global state existed before, loads
 * wizard and game screen content, and switches the cameras on, the third only when Settings.Gfx is
 * above 0. Build and BuildScene fill in the state's level index and tile path and run
 * MapState.Build, keeping the prior global state and _firef across it.
 */
using System;
using UnityEngine;

using Platformer;

public class MapLoad : MonoBehaviour
{
	public int levelIndex;
	public static int glevelIndex;
	
	public MapState _mapState;
	/// <summary>
	/// Set in the constructor, so it refers to the most recently created MapLoad.
	/// </summary>
	public static MapLoad gLoad;
	public static MapState gMapState;

	public string tilePath;
	
	public int minLevel;
	public int maxLevel;

	public string[] tilePaths = new string[100];
	
	public MapLoad()
	{
        gLoad = this;
	}

    private void Start()
    {
		glevelIndex = levelIndex;
        // One ContentManager, with no service provider and an empty root, serves the music, the
        // wizard and the game screen.
        Microsoft.Xna.Framework.Content.ContentManager content = new Microsoft.Xna.Framework.Content.ContentManager(null, String.Empty); 
        // Music starts only on a Start that finds no global state; later Starts only take over the
        // global state and camera.
        if (gMapState == null)
        {
            gMapState = _mapState;
            gMapState._gameScreen.SetupCamera();
            // Any failure while loading or playing the song is swallowed, so the level still
            // starts without music.
            try
            {
                if (Settings.MusicOn)
                {
                    Microsoft.Xna.Framework.Media.MediaPlayer.IsRepeating = true;
                    Microsoft.Xna.Framework.Media.MediaPlayer.Play(content.Load<Microsoft.Xna.Framework.Media.Song>("Sounds/Music"));
                }
            }
            catch
            { }
        }
        else
        {
            gMapState = _mapState;
            gMapState._gameScreen.SetupCamera();
        }
		// In both branches gMapState is now this object's _mapState, so the copy and the content
		// loads act on it.
		gMapState._gameScreen.CopyToStatic();
		gMapState._wizard.LoadContent(content);
		gMapState._gameScreen.LoadContent(content);
        gMapState._gameScreen._mainCamera.enabled = true;
        gMapState._gameScreen._secondCamera.enabled = true;
        if (Settings.Gfx > 0)
        {
            gMapState._gameScreen._thirdCamera.enabled = true;
        }
        else
        {
            gMapState._gameScreen._thirdCamera.enabled = false;
        }
    }

    /// <summary>
    /// Builds this level into the scene, as the editor did before saving each level scene.
    /// </summary>
    public void Build()
    {
        // A component with no state yet gets a new MapState and GameScreen; a new MapState copies
        // score and progress from gMapState if one exists.
        if (_mapState == null)
        {
            _mapState = new MapState();
        }
        if (_mapState._gameScreen == null)
        {
            _mapState._gameScreen = new GameScreen();
        }
        _mapState.levelIndex = levelIndex;
        _mapState.tilePath = tilePath;
        // As after the editor's bake, the game keeps the previous gMapState (Start takes it over)
        // and the fire power the state was given, which the build resets.
        MapState previous = gMapState;
        int firef = _mapState._firef;
        _mapState.Build();
        _mapState._firef = firef;
        gMapState = previous;
    }

    public void BuildScene(string tilePath, int curlevelindex)
    {
        this.tilePath = tilePath;
        levelIndex = curlevelindex;
        Build();
    }

    private void CombineManaged()
    {
    }

    private GameObject[] foundObjects;
    private string objectName;
    private int checkIndex;

    /// <summary>
    /// Keeps only objects named objectName in two passes: count the non-null entries, then copy
    /// them into an array of exactly that size. checkIndex is not reset before counting, so it must
    /// be 0 on entry, which the reset at the end keeps.
    /// </summary>
    private void FindAllObjects()
    {
        UnityEngine.Object[] objectsFound = FindObjectsOfType(typeof(GameObject));
        for (int i = 0; i < objectsFound.Length; i++)
        {

            if (((GameObject)objectsFound[i]).name != objectName)
            {
                objectsFound[i] = null;
            }
        }
        for (int i = 0; i < objectsFound.Length; i++)
        {
            if (objectsFound[i] != null)
            {
                checkIndex += 1;
            }
        }
        foundObjects = new GameObject[checkIndex];

        checkIndex = 0;
        for (int i = 0; i < objectsFound.Length; i++)
        {
            if (objectsFound[i] != null)
            {
                foundObjects[checkIndex] = (GameObject)objectsFound[i];
                foundObjects[checkIndex].SetActive(true);
                checkIndex += 1;
            }
        }
        checkIndex = 0;
    }

    public void Clear()
    {
        _mapState.Clear();
    }


    void Update()
    {
    }

    void Wake()
    {
    }
}
