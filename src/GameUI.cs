/*
 * Drives the in-game HUD. It shows either the joystick or the ignition button according to
 * useJoystick, and it reconfigures the two alternative buttons with a sprite and a press handler.
 * Ignition presses are forwarded to the player's input on MapControll. DesactivateAll hides the
 * four panel objects so that a caller can then show one of them.
 */
using UnityEngine;

public class GameUI : Instantiator
{
    public GameObject ingameUI;

    public GameObject levelPaused;

    public GameObject levelFailed;

    public GameObject levelComplete;

    public GameObject starObject;

    public Przycisk buttonIgnition;

    public Przycisk buttonAlt1;

    public Przycisk buttonAlt2;

    /// <summary>
    /// Static, so the choice is shared by all code. Start and RefreshButtons make the joystick and
    /// the ignition button opposite in visibility, never both shown.
    /// </summary>
    public static bool useJoystick = true;

    private JoyStick joyStick;

    private static GameUI c_Instance;

    public override void InitInstance()
    {
        c_Instance = this;
        print("GameUI initilized");
    }

    public static GameUI Get()
    {
        return c_Instance;
    }

    void Start()
    {
        buttonIgnition.ButtonDownEvent += IgnitionButtonOn;
        buttonIgnition.ButtonUpEvent += IgnitionButtonOff;
        // Indexing [0] throws when no JoyStick child exists; the true argument also finds inactive
        // children.
        joyStick = GetComponentsInChildren<JoyStick>(true)[0];
        if (joyStick)
        {
            joyStick.gameObject.SetActive(useJoystick);
        }

        if (buttonIgnition)
        {
            buttonIgnition.gameObject.SetActive(useJoystick == false);
        }
    }

    public void RefreshButtons()
    {
        if (joyStick)
        {
            joyStick.gameObject.SetActive(useJoystick);
        }
        
        if (buttonIgnition)
        {
            buttonIgnition.gameObject.SetActive(useJoystick == false);
        }
    }

    public void DesactivateAll()
    {
        levelComplete.gameObject.SetActive(false);
        levelPaused.gameObject.SetActive(false);
        ingameUI.gameObject.SetActive(false);
        levelFailed.gameObject.SetActive(false);
    }

    public void SetAlt1(string spriteName, Przycisk.ButtonHandlerDelegate executeDelegate)
    {
        this.buttonAlt1.GetSprite().spriteId = buttonAlt1.GetSprite().GetSpriteIdByName(spriteName);
        this.buttonAlt1.ClearDelegates();
        if (executeDelegate != null)
        {
            // A null executeDelegate leaves the button with no handler added after ClearDelegates.
            this.buttonAlt1.ButtonPressedEvent += executeDelegate;
        }
        // The sprite name "button_empty" works as the off signal: that button is disabled and
        // hidden, while any other name enables and shows it.
        if (spriteName.Equals("button_empty"))
        {
            this.buttonAlt1.DisableButton(true);
            this.buttonAlt1.gameObject.SetActive(false);
        }
        else
        {
            this.buttonAlt1.DisableButton(false);
            this.buttonAlt1.gameObject.SetActive(true);
        }
    }

    public void SetAlt2(string spriteName, Przycisk.ButtonHandlerDelegate executeDelegate)
    {
        this.buttonAlt2.GetSprite().spriteId = buttonAlt2.GetSprite().GetSpriteIdByName(spriteName);
        this.buttonAlt2.ClearDelegates();
        if (executeDelegate != null)
        {
            this.buttonAlt2.ButtonPressedEvent += executeDelegate;
        }
        if (spriteName.Equals("button_empty"))
        {
            this.buttonAlt2.DisableButton(true);
            this.buttonAlt2.gameObject.SetActive(false);
        }
        else
        {
            this.buttonAlt2.DisableButton(false);
            this.buttonAlt2.gameObject.SetActive(true);
        }
    }

    public void ResetAltButtons()
    {
        // Passes the "button_empty" sentinel with no handler, which hides both alternative
        // buttons.
        SetAlt1("button_empty", null);
        SetAlt2("button_empty", null);
    }

    public void IgnitionButtonOn(Przycisk sourceButton)
    {
        // Does nothing while no player is loaded. Otherwise it sets ignitionButton, which
        // IgnitionButtonOff clears when Start's ButtonUpEvent subscription fires on release.
        if(MapControll.Get().player)
        {
            MapControll.Get().player.playerInput.ignitionButton = true;
        }
    }

    void IgnitionButtonOff(Przycisk sourceButton)
    {
        if(MapControll.Get().player)
        {
            MapControll.Get().player.playerInput.ignitionButton = false;
        }
    }
}
