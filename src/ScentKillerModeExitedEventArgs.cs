/*
 * Handler signature for leaving scent-killer mode, which carries only plain EventArgs.
 */
using System;
using UnityEngine;

public delegate void ScentKillerModeExitedEventHandler(object sender, EventArgs eventArgs);
