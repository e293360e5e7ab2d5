/*
 * Pooled explosion: CreateExplosionIns marks it live and plays the child "HitEmitter_B" particle
 * system, and Update accumulates live time and, after 3 seconds, zeroes it, clears isLived and
 * parks the object at (50,50,50).
 */
using UnityEngine;

public class ExplosionScript : MonoBehaviour 
{
	public bool isLived = false;
    public float countTime;
    float limitTime = 3f;

	public void CreateExplosionIns()
    {
        isLived = true;
        GameObject go = gameObject.transform.Find("HitEmitter_B").gameObject;
        go.GetComponent<ParticleSystem>().Play();
	}

    // Update is called once per frame
    void Update () 
	{
        if (isLived)
        {
            countTime += Time.deltaTime;
            if(countTime > limitTime)
            {
                countTime = 0;
                isLived = false;
                transform.position = new Vector3(50f, 50f, 50f);
            }
        }
	}
}
