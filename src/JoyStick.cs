using UnityEngine;

/// <summary>
/// The on-screen stick: a drag that starts on it steers the player by the pointer's offset from
/// where the drag started, at full strength at radius pixels.
/// </summary>
public class JoyStick : MonoBehaviour
{
    public float radius = 50;

    private Vector3 dragStart;

    void OnMouseDown()
    {
        dragStart = Input.mousePosition;
    }

    void OnMouseDrag()
    {
        if (MapControll.Get().player)
        {
            Vector3 offset = (Input.mousePosition - dragStart) / radius;
            if (offset.magnitude > 1)
            {
                offset = offset.normalized;
            }
            MapControll.Get().player.playerInput.xJoyIgnition = offset.x;
            MapControll.Get().player.playerInput.yJoyIgnition = offset.y;
        }
    }

    void OnMouseUp()
    {
        if (MapControll.Get().player)
        {
            MapControll.Get().player.playerInput.xJoyIgnition = 0;
            MapControll.Get().player.playerInput.yJoyIgnition = 0;
        }
    }
}
