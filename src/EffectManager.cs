/*
 * Owns fixed-size pools of effect objects that are loaded from Resources, instantiated once at
 * start and parked at (50,50,50). Each Create method scans its pool for the first instance whose
 * script reports isLived false, starts it and moves it to the requested position; when every slot
 * is busy, the request is dropped. The instance scripts clear isLived and park themselves when
 * done, so slots are reused rather than destroyed. The gauge effect is a single instance, and
 * blasts also support a bulk shift and a reset.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour
{
	public GameObject blastOri;
	public GameObject[] blastIns;
	public BlastScript[] blastSc;

	public GameObject explosionOri;
	public GameObject[] explosionIns;

	public GameObject explosionSmallOri;
	public GameObject[] explosionSmallIns;

	public GameObject slowOri;
	public GameObject[] slowIns;

	public GameObject gaugeEffectOri;
	public GameObject gaugeEffectIns;
	public GaugeEffectScript gaugeEffectSc;

	public GameObject textEffectOri;
	public GameObject[] textEffectIns;

	// Use this for initialization
	void Start () 
	{
		// Each array must be allocated before its Init call, and each size must match the loop
		// bound in its Init and Create methods (10, 5, 3, 3, 10).
		blastIns = new GameObject[10];
		blastSc = new BlastScript[10];
		blastOri = Resources.Load("EnergyBlast") as GameObject;
		InitBlast();

		explosionIns = new GameObject[5];
		explosionOri = Resources.Load("Explosion") as GameObject;
		InitExplosion();

		explosionSmallIns = new GameObject[3];
		explosionSmallOri = Resources.Load("ExplosionSmall") as GameObject;
		InitExplosionSmall();

		slowIns = new GameObject[3];
		slowOri = Resources.Load("SlowEffect") as GameObject;
		InitSlow();

		gaugeEffectIns = new GameObject();
		gaugeEffectOri = Resources.Load("GaugeEffect") as GameObject;
		InitGaugeEffect();

		textEffectIns = new GameObject[10];
		textEffectOri = Resources.Load("DestroyPlusText") as GameObject;
		InitTextEffect();
	}

	void InitTextEffect()
	{
		for(int i=0; i<10; i++)
		{
			textEffectIns[i] = Instantiate(textEffectOri, new Vector3(50f, 50f, 50f), Quaternion.identity) as GameObject;
		}
	}

	public void CreateTextEffect(Vector3 pos, int num)
	{
		// With all 10 popups alive, a new score text is not shown; the text is set before the
		// popup derives its target scale from num.
		for(int i=0; i<10; i++)
		{
			if(!textEffectIns[i].GetComponent<DestroyPlusTextScript>().isLived)
			{
				textEffectIns[i].GetComponent<TextMesh>().text = "+"+num;
				textEffectIns[i].GetComponent<DestroyPlusTextScript>().CreatePlusTextEffectIns(num);
				textEffectIns[i].transform.position = pos;
				break;
			}
		}
	}

	void InitGaugeEffect()
	{
		gaugeEffectIns = Instantiate(gaugeEffectOri, new Vector3(50f, 50f, 50f), Quaternion.identity) as GameObject;
		gaugeEffectSc = gaugeEffectIns.GetComponent<GaugeEffectScript>();
	}

	public void CreateGaugeEffect(Vector3 pos)
	{
		// A call while the effect is already playing leaves it where it is; the rotation is set to
		// 270 degrees about the y axis each time it starts.
		if(!gaugeEffectSc.isLived)
		{
			gaugeEffectSc.CreateGaugeEffectIns();
			gaugeEffectIns.transform.position = pos;
			Quaternion rotate = Quaternion.identity;
			rotate.eulerAngles = new Vector3(0f, 270f, 0f);
			gaugeEffectIns.transform.rotation = rotate;
		}
	}

	public void RemoveGaugeEffect()
	{
		if (gaugeEffectSc.isLived)
		{
			gaugeEffectSc.RemoveGaugeEffectIns();
		}
	}

	void InitSlow()
	{
		for(int i=0; i<3; i++)
		{
			slowIns[i] = Instantiate(slowOri, new Vector3(50f, 50f, 50f), Quaternion.identity) as GameObject;
		}
	}

	public void CreateSlow(Vector3 pos)
	{
		for(int i=0; i<3; i++)
		{
			if(!slowIns[i].GetComponent<SlowScript>().isLived)
			{
				slowIns[i].GetComponent<SlowScript>().CreateSlowIns();
				slowIns[i].transform.position = pos;
				break;
			}
		}
	}

	void InitExplosionSmall()
	{
		for(int i=0; i<3; i++)
		{
			explosionSmallIns[i] = Instantiate(explosionSmallOri, new Vector3(50f, 50f, 50f), Quaternion.identity) as GameObject;
		}
	}

	public void CreateExplosionSmall(Vector3 pos)
	{
		for(int i=0; i<3; i++)
		{
			if(!explosionSmallIns[i].GetComponent<ExplosionSmallScript>().isLived)
			{
				explosionSmallIns[i].GetComponent<ExplosionSmallScript>().CreateExplosionSmallIns();
				explosionSmallIns[i].transform.position = pos;
				break;
			}
		}
	}

	void InitExplosion()
	{
		for(int i=0; i<5; i++)
		{
			explosionIns[i] = Instantiate(explosionOri, new Vector3(50f, 50f, 50f), Quaternion.identity) as GameObject;
		}
	}

	public void CreateExplosion(Vector3 pos)
	{
		for(int i=0; i<5; i++)
		{
			if(!explosionIns[i].GetComponent<ExplosionScript>().isLived)
			{
				explosionIns[i].GetComponent<ExplosionScript>().CreateExplosionIns();
				explosionIns[i].transform.position = pos;
				break;
			}
		}
	}

	void InitBlast()
	{
		for(int i=0; i<10; i++)
		{
			blastIns[i] = Instantiate(blastOri, new Vector3(50f, 50f, 50f), Quaternion.identity) as GameObject;
			// Caching BlastScript here lets CreateBlast and the other blast methods read isLived
			// without a GetComponent lookup per slot.
			blastSc[i] = blastIns[i].GetComponent<BlastScript>();
		}
	}

	public void CreateBlast(Vector3 pos)
	{
		for(int i=0; i<10; i++)
		{
			if(!blastSc[i].isLived)
			{
				blastSc[i].CreateBlastIns();
				blastIns[i].transform.position = new Vector3(pos.x, pos.y, pos.z);
				break;
			}
		}
	}

	/// <summary>
	/// Shifts every live blast 40 units toward negative z, so a blast at z 60 moves to z 20; free
	/// blasts stay parked.
	/// </summary>
	public void RePositionBlast()
	{
		for(int i=0; i<10; i++)
		{
			if(blastSc[i].isLived)
			{
                Vector3 posRetrait = blastIns[i].transform.position - new Vector3(0, 0, 40f);
                blastIns[i].transform.position = posRetrait;
			}
		}
	}


	/// <summary>
	/// Frees all ten blasts whatever their state; zeroing countTime makes a reused blast start its
	/// timer from the beginning.
	/// </summary>
	public void RemoveAllBlast()
	{
		for(int i=0; i<10; i++)
        {
            blastSc[i].isLived = false;
            blastIns[i].transform.position = new Vector3(50f, 50f, 50f);
            blastSc[i].countTime = 0;
        }
	}
}
