/*
 * Shows a collect button whose cost label is a chili coin inline graphic followed by the value
 * formatted by To4DFormat.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CollectPopup : BasePopup
{
    public Canvas m_CollectCanvas;

    public TextMeshProUGUI m_CollectCostLabel;
	public Button m_CollectButton;
	
	public override void ForceQuit()
	{
		SetCanvasVisible(false);
	}

    public void SetCanvasVisible(bool _show)
	{
		m_CollectCanvas.enabled = _show;
	}
	
	/// <summary>
	/// Only the label is set here; visibility is controlled separately.
	/// </summary>
	public void SetTexts(int _value)
	{
		m_CollectCostLabel.text = GetInlineStr(TacoBase.InlineGraphID.CHILICOIN) + To4DFormat(_value);
	}
}
