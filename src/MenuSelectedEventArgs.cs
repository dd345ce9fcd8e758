/*
 * Handler signature for the menu-selected event, which carries only plain EventArgs.
 */
using System;
using UnityEngine;

public delegate void MenuSelectedEventHandler(object sender, EventArgs eventArgs);
