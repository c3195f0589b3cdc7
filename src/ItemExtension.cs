using UnityEngine;

/// <summary>
/// An item the player can lift: a box to deliver when prize is above 0. It carries a solid
/// collider and a trigger collider; the player touches the trigger to lift it.
/// </summary>
public class ItemExtension : MonoBehaviour
{
    public enum ActionType
    {
        FireAction
    };

    public delegate void ActionDelegate(ActionType actionType);

    public ActionDelegate actionDelegates;

    public int prize;

    public bool liftable = true;

    public bool operatable = false;

    public Collider GetPhysicsCollider()
    {
        foreach (Collider col in GetComponents<Collider>())
        {
            if (!col.isTrigger)
            {
                return col;
            }
        }
        return null;
    }
}
