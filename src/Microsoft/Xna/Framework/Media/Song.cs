/*
 * Wraps a Unity AudioClip as a song; Dispose releases nothing.
 */
using System;


using UnityEngine;
using UnityEngine.SceneManagement;

namespace Microsoft.Xna.Framework.Media
{
public class Song : IDisposable
	{
		public Song(){}
		public void Dispose(){}

		public AudioClip Clip { get; set; }
		
		
	}
}
