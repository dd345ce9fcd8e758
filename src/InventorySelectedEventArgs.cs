/*
 * Handler signature for events whose payload is an InventorySelectedEventArgs.
 */
using UnityEngine;

public delegate void InventorySelectedEventHandler(object sender, InventorySelectedEventArgs eventArgs);
