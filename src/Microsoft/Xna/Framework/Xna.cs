//Namespace: Microsoft.Xna.Framework
namespace Microsoft.Xna.Framework
{

	/// <summary>
	/// Marked as flags so members combine with bitwise OR, for example High | Charging gives 9 and
	/// still tests true for each part.
	/// </summary>
	[System.FlagsAttribute]
	public enum BatteryChargeStatus
	{
		// Fields
		Charging = 8,
		Critical = 4,
		High = 1,
		Low = 2,
		NoSystemBattery = 128,
		/// <summary>
		/// Unknown is 255, which covers every bit of the other members (1 + 2 + 4 + 8 + 128 = 143),
		/// so a HasFlag test on Unknown succeeds for each single flag.
		/// </summary>
		Unknown = 255
	}

	public enum ContainmentType
	{
		// Fields
		Contains = 1,
		/// <summary>
		/// Disjoint is 0, so a default-initialised ContainmentType field or array element reads as
		/// Disjoint until assigned.
		/// </summary>
		Disjoint = 0,
		Intersects = 2
	}

	public enum CurveContinuity
	{
		// Fields
		Smooth = 0,
		Step = 1
	}

	public enum CurveLoopType
	{
		// Fields
		Constant = 0,
		Cycle = 1,
		CycleOffset = 2,
		/// <summary>
		/// Numbers do not follow declaration order: Oscillate is 3 and Linear is 4, so casting an
		/// integer to this type depends on these values, not on position.
		/// </summary>
		Linear = 4,
		Oscillate = 3
	}

	public enum CurveTangent
	{
		// Fields
		Flat = 0,
		Linear = 1,
		Smooth = 2
	}

	
	public enum DisplayOrientation
	{
		// Fields
		Default = 0,
		LandscapeLeft = 1,
		LandscapeRight = 2,
		Portrait = 3
	}
	
	public interface IDrawable
	{
		// Events
		event System.EventHandler<System.EventArgs> DrawOrderChanged;

		event System.EventHandler<System.EventArgs> VisibleChanged;

		// Properties
		int DrawOrder { get; }
		bool Visible { get; }
		// Methods
		void Draw(GameTime gameTime);
	}

	public interface IGameComponent
	{
		// Methods
		void Initialize();
	}

	public interface IUpdateable
	{
		// Events
		event System.EventHandler<System.EventArgs> EnabledChanged;
		event System.EventHandler<System.EventArgs> UpdateOrderChanged;

		// Properties
		bool Enabled { get; }
		int UpdateOrder { get; }

		// Methods
		void Update(GameTime gameTime);
	}

	public enum PlaneIntersectionType
	{
		// Fields
		Back = 1,
		Front = 0,
		Intersecting = 2
	}

	public enum PlayerIndex
	{
		// Fields
		Four = 3,
		/// <summary>
		/// Zero-based, so (int)PlayerIndex.One is 0 and (int)PlayerIndex.Four is 3, which lets a
		/// player index a four-element array directly.
		/// </summary>
		One = 0,
		Three = 2,
		Two = 1
	}

	public enum PowerLineStatus
	{
		// Fields
		Offline = 0,
		Online = 1,
		Unknown = 2
	}

	public enum TargetPlatform
	{
		// Fields
		Unknown = 0,
		Windows = 1,
		Xbox360 = 2,
		Zune = 3
	}
	
}

//Namespace: Microsoft.Xna.Framework.Graphics
namespace Microsoft.Xna.Framework.Graphics
{
	public enum BlendFunction
	{
		// Fields
		Add = 1,
		Max = 5,
		Min = 4,
		ReverseSubtract = 3,
		Subtract = 2
	}

	/// <summary>
	/// WriteOnly (8) and Points (64) occupy separate bits, so WriteOnly | Points gives 72; None is
	/// 0 and no bitwise test finds it set.
	/// </summary>
	[System.FlagsAttribute]
	public enum BufferUsage
	{
		// Fields
		None = 0,
		Points = 64,
		WriteOnly = 8
	}

	[System.FlagsAttribute]
	public enum ClearOptions
	{
		// Fields
		DepthBuffer = 2,
		Stencil = 4,
		Target = 1
	}	
	
	[System.FlagsAttribute]
	public enum ColorWriteChannels
	{
		// Fields
		All = 15,
		Alpha = 8,
		Blue = 4,
		Green = 2,
		None = 0,
		Red = 1
	}

	public enum CubeMapFace
	{
		// Fields
		NegativeX = 1,
		NegativeY = 3,
		NegativeZ = 5,
		PositiveX = 0,
		PositiveY = 2,
		PositiveZ = 4
	}

	public enum CullMode
	{
		// Fields
		CullClockwiseFace = 2,
		CullCounterClockwiseFace = 3,
		None = 1
	}


	public enum DeviceType
	{
		// Fields
		Hardware = 1,
		NullReference = 4,
		Reference = 2,
	}

	
	public enum FillMode
	{
		// Fields
		Point = 1,
		Solid = 3,
		WireFrame = 2
	}

	
	public enum FogMode
	{
		// Fields
		Exponent = 1,
		ExponentSquared = 2,
		Linear = 3,
		None = 0
	}

	public enum GraphicsDeviceStatus
	{
		// Fields
		Lost = 1,
		Normal = 0,
		NotReset = 2
	}

	public enum IndexElementSize
	{
		// Fields
		SixteenBits = 0,
		ThirtyTwoBits = 1
	}


	public enum PresentInterval
	{
		// Fields
		Default = 0,
		Four = 8,
		/// <summary>
		/// Immediate is int.MinValue, only the sign bit, so it shares no bit with One, Two, Three
		/// or Four (1, 2, 4, 8) and compares below every other member.
		/// </summary>
		Immediate = -2147483648,
		One = 1,
		Three = 4,
		Two = 2
	}

	
	[System.FlagsAttribute]
	public enum PresentOptions
	{
		// Fields
		DeviceClip = 4,
		DiscardDepthStencil = 2,
		None = 0,
		Video = 16
	}

	public enum RenderTargetUsage
	{
		// Fields
		DiscardContents = 0,
		PlatformContents = 1,
		PreserveContents = 2
	}

	public enum SaveStateMode
	{
		// Fields
		None = 0,
		SaveState = 1
	}

	[System.FlagsAttribute]
	public enum SetDataOptions
	{
		// Fields
		Discard = 8192,
		None = 0,
		NoOverwrite = 4096
	}


	public enum ShaderRegisterSet
	{
		// Fields
		Boolean = 0,
		Float4 = 2,
		Int4 = 1,
		Sampler = 3
	}

	public enum SpriteBlendMode
	{
		// Fields
		Additive = 2,
		AlphaBlend = 1,
		None = 0,
	}

	[System.FlagsAttribute]
	public enum SpriteEffects
	{
		// Fields
		FlipHorizontally = 1,
		/// <summary>
		/// FlipVertically is 256 rather than 2, but the two flips still use separate bits, so
		/// FlipHorizontally | FlipVertically is 257.
		/// </summary>
		FlipVertically = 256,
		None = 0
	}

	public enum SpriteSortMode
	{
		// Fields
		BackToFront = 3,
		Deferred = 1,
		FrontToBack = 4,
		Immediate = 0,
		Texture = 2
	}

	
	public enum SwapEffect
	{
		// Fields
		Copy = 3,
		Default = 1,
		/// <summary>
		/// Default and Discard share the value 1, so they compare equal and turning either into a
		/// string may yield either name.
		/// </summary>
		Discard = 1,
		Flip = 2
	}

	
	public enum TextureAddressMode
	{
		// Fields
		Border = 4,
		Clamp = 3,
		Mirror = 2,
		MirrorOnce = 5,
		Wrap = 1
	}

	
	public enum TextureFilter
	{
		// Fields
		Anisotropic = 3,
		GaussianQuad = 7,
		Linear = 2,
		Point = 1,
		PyramidalQuad = 6,
		None = 0
	}

	[System.FlagsAttribute]
	public enum TextureWrapCoordinates
	{
		// Fields
		None = 0,
		One = 2,
		Three = 8,
		Two = 4,
		Zero = 1
	}

	public enum VertexElementMethod
	{
		// Fields
		Default = 0,
		LookUp = 5,
		LookUpPresampled = 6,
		UV = 4
	}	
}

//Namespace: Microsoft.Xna.Framework.Graphics.PackedVector
namespace Microsoft.Xna.Framework.Graphics.PackedVector
{
	public interface IPackedVector
	{
		// Methods
		void PackFromVector4(Microsoft.Xna.Framework.Vector4 vector);
		Microsoft.Xna.Framework.Vector4 ToVector4();
	}

	/// <summary>
	/// Extends the non-generic interface, so an implementer supplies both Vector4 conversions and
	/// also exposes its packed storage as TPacked through a read-write property.
	/// </summary>
	public interface IPackedVector<TPacked> : Microsoft.Xna.Framework.Graphics.PackedVector.IPackedVector
	{
		// Properties
		TPacked PackedValue { get; set; }
	}
}

//Namespace: Microsoft.Xna.Framework.Input
namespace Microsoft.Xna.Framework.Input
{
	public enum ButtonState
	{
		// Fields
		Released = 0,
		Pressed = 1
	}

	public enum GamePadDeadZone
	{
		// Fields
		Circular = 2,
		IndependentAxes = 1,
		None = 0
	}

	public enum GamePadType
	{
		// Fields
		AlternateGuitar = 7,
		ArcadeStick = 3,
		BigButtonPad = 768,
		DancePad = 5,
		DrumKit = 8,
		FlightStick = 4,
		GamePad = 1,
		Guitar = 6,
		Unknown = 0,
		Wheel = 2
	}

	public enum KeyState
	{
		// Fields
		Down = 1,
		Up = 0
	}
	
}

//Namespace: Microsoft.Xna.Framework.Input.Touch
namespace Microsoft.Xna.Framework.Input.Touch
{

	public enum TouchLocationState
	{
		// Fields
		Invalid = 0,
		Moved = 1,
		Pressed = 2,
		Released = 3
	}
	
}
