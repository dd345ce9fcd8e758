/*
 * Handler signature for the player-dead event, which carries only plain EventArgs.
 */
using System;
using UnityEngine;

public delegate void PlayerDeadEventHandler(object sender, EventArgs eventArgs);
