/*
 * Handler signature for entering scent-killer mode, which carries only plain EventArgs.
 */
using System;
using UnityEngine;

public delegate void ScentKillerModeEnteredEventHandler(object sender, EventArgs eventArgs);
