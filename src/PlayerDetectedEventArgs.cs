/*
 * Handler signature for the player-detected event, which carries only plain EventArgs.
 */
using System;
using UnityEngine;

public delegate void PlayerDetectedEventHandler(object sender, EventArgs eventArgs);
