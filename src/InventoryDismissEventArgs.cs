/*
 * Handler signature for events whose payload is an InventoryDismissEventArgs.
 */
using UnityEngine;

public delegate void InventoryDismissEventHandler(object sender, InventoryDismissEventArgs eventArgs);
