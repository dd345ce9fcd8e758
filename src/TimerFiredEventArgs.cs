/*
 * Handler signature for the timer-fired event, which carries only plain EventArgs.
 */
using System;

public delegate void TimerFiredEventHandler(object sender, EventArgs args);
