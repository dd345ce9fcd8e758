/*
 * Handler signature for weapon-ready events, which share the WeaponUseEventArgs payload type.
 */
using UnityEngine;

public delegate void WeaponReadyForUseEventHandler(object sender, WeaponUseEventArgs args );
