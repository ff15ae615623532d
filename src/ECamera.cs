/*
 * Pairs a Unity camera with a flag; [Serializable] lets Unity store both when this is used as a
 * field.
 */
using System;
using UnityEngine;

[Serializable]
public class ECamera
{
	public Camera camera;

	public bool guiCamera;
}
