/*
 * Handler signature for the restart event, which carries only plain EventArgs.
 */
using System;
using UnityEngine;

public delegate void RestartSelectedEventHandler(object sender, EventArgs eventArgs);
