using System;
using UnityEngine;


namespace Microsoft.Xna.Framework.Graphics
{
	public class Texture2D : IDisposable
	{
    UnityEngine.Texture2D unityTexture;

    public Texture2D() {}

    //added to bridge gap where XNA was doing some conversion and i wasn't sure what
    public Texture2D(UnityEngine.Texture2D unityTexture)
    {
    this.unityTexture = unityTexture;
    }

    public UnityEngine.Texture2D UnityTexture{ get { return unityTexture; } set { unityTexture = value; } }
    /// <summary>
    /// Width and Height read the wrapped texture, so they throw when it was never set, as after the
    /// parameterless constructor.
    /// </summary>
    public int Width { get { return unityTexture.width; } }
	public int Height { get { return unityTexture.height; } }

    public void Dispose()
    {
    }

    }
}
