/*
 * Handler signature for weapon hit events whose payload is a WeaponHitEventArgs.
 */
using UnityEngine;

public delegate void WeaponHitEventHandler(object sender, WeaponHitEventArgs args );
