/*
 * Handler signature for events whose payload is an ItemPurchasedEventArgs.
 */
using UnityEngine;

public delegate void ItemPurchasedEventHandler(object sender, ItemPurchasedEventArgs eventArgs);
