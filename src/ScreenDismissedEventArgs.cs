/// <summary>
/// Handler signature for events whose payload is a ScreenDismissedEventArgs.
/// </summary>
public delegate void ScreenDismissedEventHandler(object sender, ScreenDismissedEventArgs eventArgs);
