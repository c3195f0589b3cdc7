using UnityEngine;

public class Seasons : Instantiator
{
    private static Seasons c_Instance = null;

    public override void InitInstance()
    {
        c_Instance = this;
        print("Seasons initilized");
    }

    public static Seasons Get()
    {
        return c_Instance;
    }
}
