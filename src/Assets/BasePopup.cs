using UnityEngine;

public class BasePopup : TacoBase
{
	// closes the popup at once, without its outro; each popup that has something to close overrides it
	public virtual void ForceQuit()
	{
	}
}
