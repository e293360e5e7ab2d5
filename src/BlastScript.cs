/*
 * Plays this object's particle system when CreateBlastIns is called and marks it live; after
 * limitTime (2 seconds) it clears isLived and moves the object to (50, 50, 50).
 */
using UnityEngine;
using System.Collections;

public class BlastScript : MonoBehaviour {

    public bool isLived = false;
    public float countTime = 0f;
    private float limitTime = 2f;

    public void CreateBlastIns() {
        isLived = true;
        gameObject.GetComponent<ParticleSystem>().Play();
        StartCoroutine(CallBlast());
    }

    IEnumerator CallBlast() {
        yield return new WaitForSeconds(limitTime);
        isLived = false;
        transform.position = new Vector3(50, 50, 50);
        StopCoroutine(CallBlast());
    }
}
