/*
 * Makes pins near the ball's sensor physical. When an object on the Obstacle layer enters the
 * trigger, it gets a rigidbody if it has none: light when the parent ball is boosting, heavy
 * otherwise. Ten seconds later, unless the game is over or cleared, the object is parked at (50,
 * 50, 50) and its rigidbody removed.
 */
using UnityEngine;
using System.Collections;

public class SensorScript : MonoBehaviour
{
    GameObject console;

    IEnumerator CallRemoveRigidbody(GameObject _colObj)
    {
        yield return new WaitForSeconds(10.0f);

        if (console.GetComponent<Console>().isGameOver == false && console.GetComponent<Console>().isStageClear == false)
        {//게임이 안 끝났다면 리지드바디를 제거해준다.
            _colObj.transform.position = new Vector3(50, 50, 50);
            Destroy(_colObj.GetComponent<Rigidbody>());
        }
        StopCoroutine(CallRemoveRigidbody(_colObj));
    }

    void OnTriggerEnter(Collider _col)
    {
        if (_col.GetComponent<Collider>().gameObject.layer == LayerMask.NameToLayer("Obstacle"))
        {
            if (!_col.GetComponent<Collider>().gameObject.GetComponent<Rigidbody>())
            {
                //충돌 범위 안의 핀에 rigidbody가 없는 경우 myPhysics, 임시의 Rigidbody를 생성해준다.
                _col.GetComponent<Collider>().gameObject.AddComponent<Rigidbody>();
            }

            // The sensor's parent must carry BallScript. Mass 0.1 lets a boosted ball scatter
            // pins, while 100 makes them hard to push.
            if (transform.parent.GetComponent<BallScript>().isBoost)
            {
                //mass를 낮추어서 핀의 충돌효과를 약하게
                _col.GetComponent<Collider>().gameObject.GetComponent<Rigidbody>().mass = 0.1f;
            }

            else
            {
                //mass를 높여서 물리적인 핀 튕김현상을 방지 1단계
                _col.GetComponent<Collider>().gameObject.GetComponent<Rigidbody>().mass = 100;
            }

            // Each entry starts its own ten second timer, so an object that enters twice is
            // handled twice.
            StartCoroutine(CallRemoveRigidbody(_col.GetComponent<Collider>().gameObject));
        }
    }

    void Start()
    {
        console = GameObject.Find("Console");
    }
}
