using UnityEngine;

/// <summary>
/// Marks what hurts on contact; VitalBehaviour takes the damage off its hit points.
/// </summary>
public class DemageCollider : MonoBehaviour
{
    public int demage;

    public int GetDemage()
    {
        return demage;
    }
}
