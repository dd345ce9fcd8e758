/*
 * Wraps a DinosaurState as event data; the setter lets one instance be updated and raised again.
 */
using System;

/// <summary>
/// DinosaurStateEventArgs
/// </summary>
public class DinosaurStateEventArgs : EventArgs
{
  private DinosaurState _state;

  //constructor
  public DinosaurStateEventArgs(DinosaurState state)
  {
    _state = state;
  }

  public DinosaurState State
  {
    get { return _state; }
    set { _state = value; }
  }
}
