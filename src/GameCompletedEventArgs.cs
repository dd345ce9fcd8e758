/*
 * Event arguments that carry a single settable Reason value.
 */
using System;

public class GameCompletedEventArgs : EventArgs
{
    private Reason _reason;
 
    public Reason Reason
    {
        get { return _reason; }
        set { _reason = value; }
    }
}
