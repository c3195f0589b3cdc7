using UnityEngine;

public class AccelerometerTest : MonoBehaviour {
	tk2dTextMesh textMesh;
	// Use this for initialization
	void Start () {
		textMesh = GetComponent<tk2dTextMesh>();
	}
	
	// Update is called once per frame
	void Update () {
		// Radians; NaN whenever shaking pushes x past 1 g.
		float angle = Mathf.Asin(Input.acceleration.x);
		textMesh.text = angle.ToString();
	}
}
