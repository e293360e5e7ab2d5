/*
 * Tracks whether the single gauge effect is playing: creating it plays its particle system, and
 * removing it parks it at (50,50,50).
 */
using UnityEngine;

public class GaugeEffectScript : MonoBehaviour
{
	public bool isLived = false;

	public void CreateGaugeEffectIns()
	{
		isLived = true;
		gameObject.GetComponent<ParticleSystem>().Play();
	}

	public void RemoveGaugeEffectIns()
	{
		isLived = false;
		transform.position = new Vector3(50f, 50f, 50f);
	}
}
