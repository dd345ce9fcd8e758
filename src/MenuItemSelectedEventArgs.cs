/*
 * Handler signature for events whose payload is a MenuItemSelectedEventArgs.
 */
using UnityEngine;

public delegate void MenuItemSelectedEventHandler(object sender, MenuItemSelectedEventArgs eventArgs);
