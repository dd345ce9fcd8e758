/*
 * Delegate signatures for loading an asset by path and type, and for mapping one string to
 * another.
 */
using System;
using UnityEngine;

public delegate UnityEngine.Object LoadAssetDelegate(string path, Type type);
public delegate string PathFromGUIDDelegate(string path);
