using UnityEngine;

// Tutorial hand that swipes over a restaurant
public class ManoSwipe : MonoBehaviour
{
}
