/*
 * Handler signature for events whose payload is a PlayerPickedItemEventArgs.
 */
using UnityEngine;

public delegate void PlayerPickedItemEventHandler(object sender, PlayerPickedItemEventArgs eventArgs);
