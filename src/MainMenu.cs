/*
 * Exposes the main menu through a static reference and asks PanelOrganizer to quit when Escape,
 * the Android back key, is pressed.
 */
using UnityEngine;

public class MainMenu : Instantiator
{
    private static MainMenu c_Instance = null;

    public override void InitInstance()
    {
        c_Instance = this;
        print("MainMenu initilized");
    }

    public static MainMenu Get()
    {
        return c_Instance;
    }

    void Update()
    {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			PanelOrganizer.Get().ExitApp();
		}
    }
}
