using UnityEngine;

/// <summary>
/// The game's button: raises its events on the mouse messages its collider gets, and on a full
/// click sends messageName to targetObject with the button's own GameObject.
/// </summary>
public class Przycisk : MonoBehaviour
{
    public GameObject targetObject;

    public string messageName;

    public delegate void ButtonHandlerDelegate(Przycisk source);

    public event ButtonHandlerDelegate ButtonDownEvent;

    public event ButtonHandlerDelegate ButtonUpEvent;

    public event ButtonHandlerDelegate ButtonPressedEvent;

    private bool disabled = false;

    public tk2dBaseSprite GetSprite()
    {
        return GetComponent<tk2dBaseSprite>();
    }

    public void ClearDelegates()
    {
        ButtonDownEvent = null;
        ButtonUpEvent = null;
        ButtonPressedEvent = null;
    }

    public void DisableButton(bool flag)
    {
        disabled = flag;
    }

    void OnMouseDown()
    {
        if (!disabled && ButtonDownEvent != null)
        {
            ButtonDownEvent(this);
        }
    }

    void OnMouseUp()
    {
        if (!disabled && ButtonUpEvent != null)
        {
            ButtonUpEvent(this);
        }
    }

    void OnMouseUpAsButton()
    {
        if (disabled)
        {
            return;
        }
        if (ButtonPressedEvent != null)
        {
            ButtonPressedEvent(this);
        }
        if (targetObject != null)
        {
            targetObject.SendMessage(messageName, gameObject);
        }
    }
}
