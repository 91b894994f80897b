/// <summary>
/// Four display formats for numbers, numbered 0 to 3.
/// </summary>
public enum PrintType
{
	To4Digits = 0,
	TimeFormat,
	Percentage,
	Limited
}
