using UnityEngine;

public delegate void LookDirectionChangedEventHandler(object sender, LookDirectionChangedEventArgs eventArgs);
