/// <summary>
/// Three button states, numbered from zero: Taco, City, Close.
/// </summary>
public enum ButtonState
{
	Taco = 0,
	City,
	Close
}
