/*
 * Handler signature for option events; its payload type is OptionsSelectedEventArgs, with a plural
 * name.
 */
using UnityEngine;

public delegate void OptionSelectedEventHandler(object sender, OptionsSelectedEventArgs eventArgs);
