/// <summary>
/// Player movement states numbered implicitly, from Walking at 0 to None at 4.
/// </summary>
public enum PlayerStatus{
	Walking = 0,
	Jogging,
	Runnig,
	UnderWater,
	None
};
