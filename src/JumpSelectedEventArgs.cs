/*
 * Handler signature for the jump event, which carries no data beyond plain EventArgs.
 */
using System;
using UnityEngine;

public delegate void JumpSelectedEventHandler(object sender, EventArgs args);
