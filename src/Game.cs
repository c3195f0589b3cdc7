/*
 * Keeps a static reference to the Game component for other code; Get returns null until
 * InitInstance has run.
 */
using UnityEngine;

public class Game : Instantiator
{
    private static Game c_Instance = null;

    public override void  InitInstance()
    {
        c_Instance = this;
        print("Game initilized");
    }

    public static Game Get()
    {
        return c_Instance;
    }

    public static MapControll GetMapControll()
    {
        return Game.Get().GetComponent<MapControll>();
    }
}
