using UnityEngine;

public class ModelBallScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Spins 20 degrees per second around Y, independent of frame rate.
		transform.Rotate(new Vector3(0, Time.deltaTime*20, 0));
	}
}
