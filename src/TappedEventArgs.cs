using UnityEngine;

public delegate void TappedEventHandler(object sender, TapEventArgs eventArgs);
