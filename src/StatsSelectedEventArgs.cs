/*
 * Handler signature for the stats-selected event, which carries only plain EventArgs.
 */
using System;
using UnityEngine;

public delegate void StatsSelectedEventHandler(object sender, EventArgs eventArgs);
