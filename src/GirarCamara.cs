using UnityEngine;

public class GirarCamara : MonoBehaviour {

	float r = 0;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		// Adds 0.2 degrees per frame, so the spin follows the frame rate: 6 degrees per second at
		// 30 fps.
		r = r + 0.2f;
		GetComponent<Transform>().rotation = Quaternion.Euler(0, 0, r);
	}
}
