using UnityEngine;

[AddComponentMenu("2D Toolkit/Demo/tk2dDemoReloadController")]
public class tk2dDemoReloadController : MonoBehaviour
{
	void Reload()
	{
		// Restarts the current scene by reloading its index.
		Application.LoadLevel(Application.loadedLevel);
	}
}
