using UnityEngine;

public delegate void MapSelectedEventHandler(object sender, MapSelectedEventArgs eventArgs);
