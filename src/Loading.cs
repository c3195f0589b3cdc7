/*
 * Runs the loading screen with two arms. InitLoading shows the arms and plays "show_loading" with
 * a door sound, and HideLoading plays "hide_loading". Callers poll IsLoading and IsLoadingClear
 * until each animation ends.
 */
using UnityEngine;

public class Loading : Instantiator
{
    public GameObject leftArm;

    public GameObject rightArm;

    private static Loading c_Instance = null;

    public override void InitInstance()
    {
        c_Instance = this;
        print("Seasons initilized");
    }

    public static Loading Get()
    {
        return c_Instance;
    }

    public bool IsLoading()
    {
        return animation.IsPlaying("show_loading");
    }

    public bool IsLoadingClear()
    {
        // The arms are switched off only here, once the hide animation has stopped, so callers
        // must keep polling this method.
        if (animation.IsPlaying("hide_loading") == false)
        {
            leftArm.gameObject.SetActive(false);
            rightArm.gameObject.SetActive(false);
            return true;
        }
        return false;
    }

    public void InitLoading()
    {
        leftArm.gameObject.SetActive(true);
        rightArm.gameObject.SetActive(true);
        animation.Play("show_loading");
        Sounds.Get().PlayDoorOn();
    }

    public void HideLoading()
    {
        animation.Play("hide_loading");
        Sounds.Get().PlayDoorOff();
    }
}
