using UnityEngine;

/// <summary>
/// Marks the crab enemy, which WaterFloater keeps upright in water.
/// </summary>
public class Crab : MonoBehaviour
{
}
