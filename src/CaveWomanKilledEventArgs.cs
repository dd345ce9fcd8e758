/*
 * Empty event data passed along with the cave woman's Killed event.
 */
using System;

public class CaveWomanKilledEventArgs : EventArgs
{
}
