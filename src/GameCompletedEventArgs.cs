/*
 * Event arguments that carry a single settable Reason value.
 */
using System;

public delegate void GameCompletedEventHandler(object sender, GameCompletedEventArgs eventArgs);

public class GameCompletedEventArgs : EventArgs
{
    private Reason _reason;
 
    public Reason Reason
    {
        get { return _reason; }
        set { _reason = value; }
    }
}
