/*
 * Event signature and empty arguments for reporting a caveman's death.
 */
using UnityEngine;

public delegate void EvilCaveManKilledEventHandler(object sender, EvilCaveManKilledEventArgs eventArgs);

public class EvilCaveManKilledEventArgs : System.EventArgs {
	
}
