using UnityEngine;

// Tutorial hand that taps a button
public class ManoTap : MonoBehaviour
{
}
