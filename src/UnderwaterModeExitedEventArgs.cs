/*
 * Handler signature for leaving underwater mode, which carries only plain EventArgs.
 */
using System;
using UnityEngine;

public delegate void UnderwaterModeExitedEventHandler(object sender, EventArgs eventArgs);
