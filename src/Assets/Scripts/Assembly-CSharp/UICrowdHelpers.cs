/*
 * Moves a RectTransform vertically so that m_BaseHeight scales with how the screen's
 * height-to-width ratio compares to the base resolution.
 */
using UnityEngine;

public class UICrowdHelpers : MonoBehaviour
{
	private void Start()
	{
		this.m_RTrasform = base.GetComponent<RectTransform>();
		this.m_BaseAspectRatio = UIGenericData.m_BaseResolution.y / UIGenericData.m_BaseResolution.x;
		this.SetNewHeight();
	}

	public void SetNewHeight()
	{
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		float aspectRatio = screenHeight / screenWidth;
		// With a base ratio of 2.0 and a screen ratio of 1.5, y becomes m_BaseHeight times 1.33.
		float y = this.m_BaseHeight * (this.m_BaseAspectRatio / aspectRatio);
		this.m_RTrasform.anchoredPosition = new Vector2(this.m_RTrasform.anchoredPosition.x, y);
	}

	public float m_BaseHeight;

	private float m_BaseAspectRatio;

	private RectTransform m_RTrasform;
}
