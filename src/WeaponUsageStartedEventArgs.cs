/*
 * Handler signature for weapon-usage-started events, which share the WeaponUseEventArgs payload
 * type.
 */
using UnityEngine;

public delegate void WeaponUsageStartedEventHandler(object sender, WeaponUseEventArgs args );
