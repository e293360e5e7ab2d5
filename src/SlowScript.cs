/*
 * Runs one timed slow effect. CreateSlowIns turns it on and plays the GuardFX particles, and
 * Update parks the object at (50, 50, 50) once more than three seconds have passed.
 */
using UnityEngine;

public class SlowScript : MonoBehaviour
{
    public bool isLived;
    public float countTime;
    private float limitTime = 3.0f;

    /// <summary>
    /// A repeat call while the effect is live does not reset countTime, so it still ends three
    /// seconds after it began.
    /// </summary>
    public void CreateSlowIns()
    {
        isLived = true;
        gameObject.transform.FindChild("GuardFX").gameObject.GetComponent<ParticleSystem>().Play();
    }

    void Update()
    {
        if (isLived)
        {
            countTime = countTime + Time.deltaTime;
            if (countTime > limitTime)
            {
                countTime = 0;
                isLived = false;
                //Proctor 에서 LateUpdate로 차이전...
                transform.position = new Vector3(50, 50, 50);
                return;
            }
        }
    }
}
