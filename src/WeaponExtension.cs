using UnityEngine;

/// <summary>
/// An item that fires a fire drop along fireVector when its holder fires it.
/// </summary>
public class WeaponExtension : ItemExtension
{
    public Vector3 fireVector;

    void Start()
    {
        actionDelegates += DoAction;
    }

    void DoAction(ActionType actionType)
    {
        if (actionType == ActionType.FireAction && operatable)
        {
            Particles.Get().CreateFireDrop(transform.position, fireVector);
        }
    }
}
