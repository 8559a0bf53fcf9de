/*
 * Builds a tile-sized frame of GUITexture objects around the play area, plus an info panel, an
 * inventory image and a screen-key image, all sized from the screen's shorter side. Awake calls
 * SetupGui once. Each frame, Update compares the current orientation with the _screenMode that
 * SetupGui last recorded; when it changes, Reset destroys the built objects and SetupGui builds
 * them again. Every object comes from CreateGUIObj. In landscape the info panel is a strip along
 * the right edge; in portrait it runs along the bottom.
 */
using UnityEngine;

public class ScreenGUI : MonoBehaviour {

	public Texture2D LeftBorder;
	public Texture2D RightBorder;
	public Texture2D TopBorder;
	public Texture2D BottomBorder;
	public Texture2D TopLeftBorder;
	public Texture2D TopRightBorder;
	public Texture2D BottomLeftBorder;
	public Texture2D BottomRightBorder;
	public Texture2D ScreenKey;

	public Texture2D Inventory;
	Texture2D[] Hearts;

	// the main info panel
	public Texture2D InfoBorder;
	private GUITexture LeftBorderGUI;
	private GUITexture RightBorderGUI;
	private GUITexture TopBorderGUI;
	private GUITexture BottomBorderGUI;
	private GUITexture InfoBorderGUI;
	private GUITexture TopLeftBorderGUI;
	private GUITexture TopRightBorderGUI;
	private GUITexture BottomLeftBorderGUI;
	private GUITexture BottomRightBorderGUI;
	private GUITexture ScreenKeyGUI;// The key to the screen size.
	
	private GameObject GUILeft;
	private GameObject GUIRight;
	private GameObject GUIBottom;
	private GameObject GUITop;
	private GameObject GUIInfo;
	private GameObject GUITopLeft;
	private GameObject GUITopRight;
	private GameObject GUIBottomLeft;
	private GameObject GUIBottomRight;
	private GameObject GUIScreenKey;// The key to the screen size.
	public GameObject GUIInventory;
	
	/// <summary>
	/// Recomputed by SetupGui from the screen size; 16 is also the smallest value SetupGui allows.
	/// </summary>
	private float tileSize = 16;// The lower level of our graphics. Everything is a multiple or devisable
	
	/// <summary>
	/// Always four tiles: the panel's width in landscape and its height in portrait, so the frame
	/// is shrunk by this amount on that side.
	/// </summary>
	private float rightInfoSize;
	
	
	
	public Color activeColor;

	private Vector2 position;
	private int size;

	// Use this for initialization
	void Start () {
	
	}


	// Update is called once per frame
	void Update () {
		// Uses the same test as SetupGui: 0 for landscape, 1 otherwise, so a square screen counts
		// as portrait.
		int new_screenMode;
		if (Screen.height < Screen.width)
		{
			new_screenMode = 0;
		}
		else{
			new_screenMode = 1;
		}

		if (new_screenMode != _screenMode)
		{
			// Reset must run first, because SetupGui overwrites the fields and the old objects
			// would stay on screen with no reference left.
			Reset();
			SetupGui();
		}
	
	}

	void Awake()
	{
		SetupGui();
	}

	/// <summary>
	/// With scale and position both zero, the GUITexture's pixelInset alone sets its rectangle in
	/// screen pixels, measured up from the bottom-left. Every object gets activeColor.
	/// </summary>
	private GameObject CreateGUIObj(string name, Texture2D tex, Rect posRect)
	{
		GameObject retVal = new GameObject(name);
		retVal.transform.localScale = new Vector3(0, 0, 0);
		retVal.transform.position = new Vector3(0, 0, -21);
		GUITexture gui = retVal.AddComponent<GUITexture>();
		gui.texture = tex;
		gui.color = activeColor;
		gui.pixelInset = posRect;
		return retVal;
	}

	/// <summary>
	/// Destroys every object SetupGui assigns, including the public GUIInventory.
	/// </summary>
	private void Reset()
	{
		DestroyImmediate(GUILeft);
		DestroyImmediate(GUIRight);
		DestroyImmediate(GUITop);
		DestroyImmediate(GUIBottom);
		DestroyImmediate(GUIInfo);
		DestroyImmediate(GUITopLeft);
		DestroyImmediate(GUITopRight);
		DestroyImmediate(GUIBottomLeft);
		DestroyImmediate(GUIBottomRight);
		DestroyImmediate(GUIInventory);
		DestroyImmediate(GUIScreenKey);
	}

	/// <summary>
	/// The orientation SetupGui last built for. It defaults to 0 (landscape) until Awake runs
	/// SetupGui.
	/// </summary>
	int _screenMode;
	private void SetupGui()
	{

		if (Screen.height < Screen.width)
		{
			_screenMode = 0;
		}
		else{
			_screenMode = 1;
		}

		int MinScreenSide;
		if (Screen.height < Screen.width)
		{
			MinScreenSide = Screen.height;
		} else
		{
			MinScreenSide = Screen.width;
		}

		// The basic size of our tiles
			tileSize = MinScreenSide / 50 * 4;
			// MinScreenSide / 50 is integer division before the multiply, so tileSize is a
			// multiple of 4. For example, 720 gives 14 * 4 = 56, while 190 gives 3 * 4 = 12, which
			// is then raised to 16.
			if (tileSize <16)
			{
				tileSize = 16;
			}

		
		rightInfoSize = tileSize * 4;
		// Puts this object in the same zero-scale, z -21 setup that CreateGUIObj uses.
		gameObject.transform.localScale = new Vector3(0, 0, 0);
		gameObject.transform.position = new Vector3(0, 0, -21);

		if (Screen.width > Screen.height)
		{
			size = Screen.height;
		}
		else
		{
			size = Screen.width;
		}

		position = new Vector2(Screen.width/3/2, Screen.height/3/2);
		float screenKeyDimX;
		float screenKeyDimY;
		float inventoryDimX;
		float inventoryDimY; 

		// Each 16 source pixels becomes one tile. For example, a 32-pixel-wide texture at tileSize
		// 56 is drawn 112 wide.
		inventoryDimX = Inventory.width/16f*(tileSize);
		inventoryDimY = Inventory.height/16f*(tileSize);

		screenKeyDimX = ScreenKey.width/16f*(tileSize);
		screenKeyDimY = ScreenKey.height/16f*(tileSize);


		// These positions depend on orientation

		int inventoryX;
		int inventoryY;
		int screenKeyX;
		int screenKeyY;

		int Right0X;
		int Right0Y;
		int Top0Y;
		int Left0X;
		int Left0Y;

		int topLeftY;

		// Inventory and key sit one tile inside the right panel's left edge. Their top edges sit
		// one tile below the screen top, because y counts up from the bottom and the image height
		// is subtracted.
		if (Screen.height < Screen.width) // Landscape
		{
			inventoryX = Screen.width - (int)(rightInfoSize) + (int)tileSize;
			inventoryY = Screen.height - (int)tileSize - (int)inventoryDimY;

			screenKeyX = Screen.width - (int)(rightInfoSize) + (int)tileSize;
			screenKeyY = Screen.height - (int)tileSize - (int)screenKeyDimY;

			Left0X = (int)tileSize;
			Left0Y = Screen.width - (int)tileSize - (int)rightInfoSize;

			Right0X = Screen.width - (int)tileSize*2 - (int)rightInfoSize;
			Right0Y = (int)tileSize;

			Top0Y = Screen.height - (int)tileSize;

			topLeftY = Screen.height - (int)tileSize*2;
		}
		else // Portrait
		{
			// Inventory and key start four tiles from the left, with their top edges three tiles
			// up, inside the four-tile-high bottom panel.
			inventoryX = (int)tileSize*4;
			inventoryY = (int)tileSize*3 - (int)inventoryDimY;

			screenKeyX = (int)tileSize*4;
			screenKeyY = (int)tileSize*3 - (int)screenKeyDimY;

			Right0X = (int)tileSize;
			Right0Y = Screen.width - (int)tileSize - (int)rightInfoSize;

			Left0X = Screen.width - (int)tileSize*2 - (int)rightInfoSize;
			Left0Y = (int)tileSize;

			Top0Y = Screen.height - (int)tileSize;

			topLeftY = Screen.height - (int)tileSize*2;
		}

		// Orientation independent creation
		GUIInventory = CreateGUIObj("GUIInventory", Inventory, new Rect(inventoryX+tileSize/4+2, inventoryY-tileSize/4-2, (int)(inventoryDimX), (int)(inventoryDimY)));
		// The key uses the plain origin, while the inventory above is nudged right and down by a
		// quarter tile plus two pixels.
		GUIScreenKey = CreateGUIObj("GUIScreenKey", ScreenKey, new Rect(screenKeyX, screenKeyY, (int)(screenKeyDimX), (int)(screenKeyDimY)));

		if (Screen.height < Screen.width) // Landscape
		{
			// the borders
			GUILeft = CreateGUIObj("GUILeft", LeftBorder, new Rect(0, tileSize, tileSize, Screen.height - tileSize*2));
			// The frame stops at the panel. For width 1280 with tileSize 56, the right border
			// starts at 1280 - 56 - 224 = 1000. The side pieces are two tiles shorter than the
			// screen height, which leaves room for the corners.
			GUIRight = CreateGUIObj("GUIRight", RightBorder, new Rect(Screen.width - tileSize*1 - rightInfoSize, tileSize, tileSize, Screen.height - tileSize*2));
			GUIBottom = CreateGUIObj("GUIBottom", BottomBorder, new Rect(tileSize,0, Screen.width - tileSize*2 - rightInfoSize, tileSize));
			GUITop = CreateGUIObj("GUITop", TopBorder, new Rect(tileSize, Screen.height - tileSize*1, Screen.width - tileSize*2 - rightInfoSize, tileSize));

			// Covers the full screen height at the right edge.
			GUIInfo = CreateGUIObj("GUIInfo", InfoBorder, new Rect(Screen.width - rightInfoSize, 0, rightInfoSize, Screen.height));

			// The corners
			GUITopLeft = CreateGUIObj("GUITopLeft", TopLeftBorder, new Rect(0, Screen.height - tileSize*1, tileSize, tileSize));
			GUITopRight = CreateGUIObj("GUITopRight", TopRightBorder, new Rect(Screen.width - tileSize*1 - rightInfoSize, Screen.height - tileSize*1, tileSize, tileSize));
			GUIBottomLeft = CreateGUIObj("GUIBottomLeft", BottomLeftBorder, new Rect(0, 0, tileSize, tileSize));
			GUIBottomRight = CreateGUIObj("GUIBottomRight", BottomRightBorder, new Rect(Screen.width - tileSize*1 - rightInfoSize, 0, tileSize, tileSize));




		}
		else // Portrait
		{
			// the borders
			GUILeft = CreateGUIObj("GUILeft", LeftBorder, new Rect(0, tileSize + rightInfoSize, tileSize, Screen.height - tileSize*2-rightInfoSize));
			// The frame starts rightInfoSize above the bottom, over the panel, so the side pieces
			// lose that height as well as two corner tiles.
			GUIRight = CreateGUIObj("GUIRight", RightBorder, new Rect(Screen.width - tileSize*1, tileSize + rightInfoSize, tileSize, Screen.height - tileSize*2 - rightInfoSize));
			GUIBottom = CreateGUIObj("GUIBottom", BottomBorder, new Rect(tileSize,rightInfoSize, Screen.width - tileSize*2, tileSize));
			GUITop = CreateGUIObj("GUITop", TopBorder, new Rect(tileSize, Screen.height - tileSize*1, Screen.width - tileSize*2, tileSize));

			// Covers the full screen width along the bottom.
			GUIInfo = CreateGUIObj("GUIInfo", InfoBorder, new Rect(0, 0, Screen.width, rightInfoSize));

			// The corners
			GUITopLeft = CreateGUIObj("GUITopLeft", TopLeftBorder, new Rect(0, Screen.height - tileSize*1, tileSize, tileSize));
			GUITopRight = CreateGUIObj("GUITopRight", TopRightBorder, new Rect(Screen.width - tileSize*1, Screen.height - tileSize*1, tileSize, tileSize));
			// The bottom corners sit on top of the panel, at y = rightInfoSize.
			GUIBottomLeft = CreateGUIObj("GUIBottomLeft", BottomLeftBorder, new Rect(0, rightInfoSize, tileSize, tileSize));
			GUIBottomRight = CreateGUIObj("GUIBottomRight", BottomRightBorder, new Rect(Screen.width - tileSize*1, rightInfoSize, tileSize, tileSize));

		}




	}
}
