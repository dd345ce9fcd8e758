/*
 * Handler signature for events whose payload is a PlayerMovedEventArgs.
 */
using UnityEngine;

public delegate void PlayerMovedEventHandler(object sender, PlayerMovedEventArgs eventArgs);
