/*
 * Handler signature for the level-completed event, which carries only plain EventArgs.
 */
using System;
using UnityEngine;

public delegate void LevelCompletedEventHandler(object sender, EventArgs eventArgs);
