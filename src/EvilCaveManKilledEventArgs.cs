using UnityEngine;

public class EvilCaveManKilledEventArgs : System.EventArgs {
	
}
