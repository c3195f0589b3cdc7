/*
 * Base component whose InitInstance hook PanelOrganizer calls at startup; empty by default.
 */
using UnityEngine;

public class Instantiator : MonoBehaviour
{
    public virtual void InitInstance()
    {
        
    }
}
