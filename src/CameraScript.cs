/*
 * When this object enters a trigger named Dest0, Dest1 or Dest2, the stage select console's
 * moveState is set to that digit; entering any trigger also resets the console's countTime to 0.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

	private GameObject console;

	void OnTriggerEnter(Collider _col)
	{
		if(_col.GetComponent<Collider>().name == "Dest0")
			console.GetComponent<StageSelectConsole>().moveState = 0;
		else
		if(_col.GetComponent<Collider>().name == "Dest1")
			console.GetComponent<StageSelectConsole>().moveState = 1;
		else
		if(_col.GetComponent<Collider>().name == "Dest2")
			console.GetComponent<StageSelectConsole>().moveState = 2;
		
		//Restart
		console.GetComponent<StageSelectConsole>().countTime = 0;
	}
	// Use this for initialization
	void Start () {
		console = GameObject.Find("StageSelectConsole");
	}
	// Update is called once per frame
	void Update () {
	}
}
