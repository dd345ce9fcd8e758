/*
 * Handler signature for weapon reload events, which share the WeaponUseEventArgs payload type.
 */
using UnityEngine;

public delegate void WeaponReloadEventHandler(object sender, WeaponUseEventArgs args );
