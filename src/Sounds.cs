using UnityEngine;

/// <summary>
/// Plays the game's sounds, each its own AudioSource set in the scene.
/// </summary>
public class Sounds : Instantiator
{
    public AudioSource burst;

    public AudioSource success;

    public AudioSource doorOn;

    public AudioSource doorOff;

    public AudioSource playerDestroy;

    public AudioSource playerCrush;

    public AudioSource enemyHit;

    public AudioSource pickBox;

    public AudioSource dissaper;

    public AudioSource stoneBreak;

    public AudioSource splash;

    public AudioSource jump;

    private static Sounds c_Instance = null;

    public override void InitInstance()
    {
        c_Instance = this;
        print("Sounds initilized");
    }

    public static Sounds Get()
    {
        return c_Instance;
    }

    /// <summary>
    /// Called every frame while the flame burns: the looping burst starts only when it isn't
    /// playing.
    /// </summary>
    public void PlayBurst()
    {
        if (!burst.isPlaying)
        {
            burst.Play();
        }
    }

    public void StopBurst()
    {
        if (burst.isPlaying)
        {
            burst.Stop();
        }
    }

    public void PlaySuccess()
    {
        success.Play();
    }

    public void PlayDoorOn()
    {
        doorOn.Play();
    }

    public void PlayDoorOff()
    {
        doorOff.Play();
    }

    public void PlayPlayerDestroy()
    {
        playerDestroy.Play();
    }

    public void PlayPlayerCrush()
    {
        playerCrush.Play();
    }

    public void PlayEnemyHit()
    {
        enemyHit.Play();
    }

    public void PlayPickBox()
    {
        pickBox.Play();
    }

    public void PlayDissaper()
    {
        dissaper.Play();
    }

    public void PlayStoneBreak()
    {
        stoneBreak.Play();
    }

    public void PlaySplash()
    {
        splash.Play();
    }

    public void PlayJump()
    {
        jump.Play();
    }
}
