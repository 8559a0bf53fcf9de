using System;
using UnityEngine;

/// <summary>
/// Handler for light events; receives the light and the object involved.
/// </summary>
public delegate void Light2DEvent(Light2D lightObject, GameObject objectInLight);

public enum LightEventListenerType
{
	OnEnter, //called when an Object Moves into the Light's Range
	OnStay, //called whenever an Object is in range of the light
	OnExit //Called when an Object Exits the Light's Range
};
