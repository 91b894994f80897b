// Restaurant hands it its remaining awake ticks; nothing reads them back (TacoBase.ToTimeFormat shows a tick count)
public class TimeInternal
{
	public void SetValuesFromTicks(int _ticks)
	{
	}
}
