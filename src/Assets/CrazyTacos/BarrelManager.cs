/*
 * Links each crowd canvas's barrel to the restaurant shown there; a non-ghosting link also points
 * the restaurant back at its barrel, and every change redraws the balloons.
 */
using UnityEngine;

public class BarrelManager : TacoBase
{
	private static BarrelManager _instance;
	public static BarrelManager Instance { get { return _instance; } }

	// One barrel per crowd canvas (the three canvases around the centred restaurant)
	public BarrelObject[] m_Barrels;

	void Awake()
	{
		_instance = this;
	}

	public void AssignRestaurantAtBarrel(Restaurant _restaurant, int _canvasIndex, bool _isGhosting)
	{
		BarrelObject _barrel = m_Barrels[_canvasIndex];
		// Unlinks the previous restaurant only while its back-reference still names this barrel.
		if (_barrel.m_Restaurant != null && _barrel.m_Restaurant.m_Barrel == _barrel)
			_barrel.m_Restaurant.m_Barrel = null;

		_barrel.m_Restaurant = _restaurant;
		_barrel.m_IsGhosting = _isGhosting;
		if (!_isGhosting)
			_restaurant.m_Barrel = _barrel;
		_barrel.UpdateBalloons();
	}

	public void ShuffleUpdate(int _canvasIndex)
	{
		m_Barrels[_canvasIndex].UpdateBalloons(true);
	}
}
