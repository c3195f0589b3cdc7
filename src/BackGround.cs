/*
 * Switches every DropStorm under this background on or off, including ones that are already
 * inactive. It also tags the background with a BackGroundType, the same type that Level stores for
 * each level.
 */
using UnityEngine;

public class BackGround : MonoBehaviour
{
    public enum BackGroundType
    {
        None,
        BGFlat,
        BGWater,
        BGLongRun
    };

    public BackGroundType bgType = BackGroundType.None;

    public void EnableMapFireworks()
    {
        // Passing true includes inactive children, so objects that DisableMapFireworks switched
        // off can be found again and turned back on.
        DropStorm[] dropStorms = gameObject.GetComponentsInChildren<DropStorm>(true);

        if (dropStorms != null && dropStorms.Length > 0)
        {
            foreach (DropStorm dropStorm in dropStorms)
            {
                dropStorm.gameObject.SetActive(true);
            }
        }
    }

    public void DisableMapFireworks()
    {
        DropStorm[] dropStorms = gameObject.GetComponentsInChildren<DropStorm>(true);

        if (dropStorms != null && dropStorms.Length > 0)
        {
            foreach (DropStorm dropStorm in dropStorms)
            {
                dropStorm.gameObject.SetActive(false);
            }
        }
    }
}
