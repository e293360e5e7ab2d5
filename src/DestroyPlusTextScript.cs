/*
 * Drives one pooled floating "+N" popup: CreatePlusTextEffectIns resets it, Update drifts it
 * upward and shrinks it toward a target scale, and after 1.5 seconds it is moved to (50,50,50) and
 * marked free for reuse.
 */
using UnityEngine;

public class DestroyPlusTextScript : MonoBehaviour
{

	public bool isLived = false;
	float timer = 0f;
	float textSpeed = 0.1f;
	float scaleSize = 0.4f;

	public void CreatePlusTextEffectIns(int num)
	{
		isLived = true;
		transform.localScale = new Vector3(1f, 1f, 1f);
		timer = 0f;
		if (num == 1 || num == 2)
		{
			// num 1 gives 0.32 and num 5 gives 0.5.
			scaleSize = 0.3f + num * 0.02f;
		}else
		{
			scaleSize = 0.4f + num * 0.02f;
		}
	}

	public void RemovePlusTextEffectIns()
	{
		isLived = false;
		transform.position = new Vector3(50f, 50f, 50f);
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		timer += Time.deltaTime;
		transform.Translate(new Vector3(0f, textSpeed*Time.deltaTime, 0f));
		if(transform.localScale.x >= scaleSize)
		{
			transform.localScale -= new Vector3(Time.deltaTime*3f, Time.deltaTime*3f, Time.deltaTime*3f);
		}
		if(timer > 1.5f)
		{
			RemovePlusTextEffectIns();
		}
	}
}
