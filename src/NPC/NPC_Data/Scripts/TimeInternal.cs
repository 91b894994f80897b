// a tick count (seconds) split into hours, minutes and seconds
public class TimeInternal
{
	public int m_Hours;
	public int m_Minutes;
	public int m_Seconds;

	public void SetValuesFromTicks(int _ticks)
	{
		m_Hours = _ticks / 3600;
		m_Minutes = (_ticks % 3600) / 60;
		m_Seconds = _ticks % 60;
	}
}
