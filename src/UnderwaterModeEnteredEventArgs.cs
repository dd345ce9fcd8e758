/*
 * Handler signature for entering underwater mode, which carries only plain EventArgs.
 */
using System;
using UnityEngine;

public delegate void UnderwaterModeEnteredEventHandler(object sender, EventArgs eventArgs);
