/*
 * Handler signature for the store-dismissed event, which carries only plain EventArgs.
 */
using System;
using UnityEngine;

public delegate void StoreDissmissedEventHandler(object sender, EventArgs eventArgs);
