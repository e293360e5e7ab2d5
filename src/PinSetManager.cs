/*
 * Owns the single ten-pin set, which stays at z 17 while the lanes move beneath it. Start clones
 * the set once and records each pin's start position. MapManager then asks by message for
 * CreatePinSet, which restores all ten pins, or CleanPinSet, which restores only pins still marked
 * standing and parks the rest. Both remove the pins' rigidbodies at once and add them back 1.5
 * seconds later, so the pins hold still while being placed.
 */
using UnityEngine;
using System.Collections;

public class PinSetManager : MonoBehaviour
{
    //원본 오브젝트
    public GameObject pinSetOri;         //로딩된 상자

    GameObject pinSetIns;
    GameObject[] pin;
    Vector3[] pinInitPos;

    void Start()
    {
        pinSetIns = GameObject.Instantiate(pinSetOri, new Vector3(0, 0, 17), Quaternion.identity) as GameObject;

        pin = new GameObject[10];
        pinInitPos = new Vector3[10];

        for (int i = 0; i < 10; ++i)
        {
            string pinName = "Pin" + i;
            // The prefab must contain children Pin0 to Pin9; their positions after the clone at z
            // 17 become the reset positions.
            pin[i] = pinSetIns.transform.FindChild(pinName).gameObject;
            pinInitPos[i] = pin[i].transform.position;
        }

        //Stage가 0이 아닌 경우 옹기팜 생성, 튜토리얼은 첫 발사전까지 생성 X
        if (GetComponent<MapManager>().playStage != 0)
        {
            CreatePinSet();
        }
        else
        {
            RemovePinSet();
        }

        //원래는  1.5초 이후에 생성...
    }

    IEnumerator CallAddRigidBody()
    {
        //Collision과 isTriger에 대한 정ㅇ... 리지드 바디의 사용 범위 & 추가 적인 리지드 바디 추가의 위험성.
        yield return new WaitForSeconds(1.5f);

        AddRigidBody();

        StopCoroutine(CallAddRigidBody());
    }

    /// <summary>
    /// Adds a rigidbody with mass 0.1 only to pins that lack one; a pin that already has one keeps
    /// it.
    /// </summary>
    void AddRigidBody()
    {
        for (int i = 0; i < 10; ++i)
        {
            if (!pin[i].GetComponent<Rigidbody>())
            {
                pin[i].AddComponent<Rigidbody>();
                pin[i].GetComponent<Rigidbody>().mass = 0.1f;
            }
        }
    }

    void CreatePinSet()
    {
        pinSetIns.transform.position = new Vector3(0, 0, 17);
        pinSetIns.transform.rotation = Quaternion.identity;

        for (int i = 0; i < 10; ++i)
        {
            // Destroy removes the component at the end of the current frame, not immediately.
            Destroy(pin[i].GetComponent<Rigidbody>());
            pin[i].transform.position = pinInitPos[i];
            pin[i].transform.rotation = Quaternion.identity;
            //날라간 다음에 다시 돌아오려면~, 값을 reset시켜야 됨.
            pin[i].GetComponent<PinScript>().SendMessage("InitPin");
        }

        StartCoroutine(CallAddRigidBody());
    }

    void CleanPinSet()
    {
        pinSetIns.transform.position = new Vector3(0, 0, 17);
        pinSetIns.transform.rotation = Quaternion.identity;

        for (int i = 0; i < 10; ++i)
        {
            Destroy(pin[i].GetComponent<Rigidbody>());
            pin[i].transform.position = pinInitPos[i];
            pin[i].transform.rotation = Quaternion.identity;

            //Spare 혹은 Strike가 발생해서 처리하우 난 후 핀삭제하고 다시 설치했다면..

            if (pin[i].GetComponent<PinScript>().isLived == false)
            {
                pin[i].GetComponent<PinScript>().SendMessage("CleanPin");
                continue;
            }

            pin[i].GetComponent<PinScript>().SendMessage("InitPin");
        }

        StartCoroutine(CallAddRigidBody());
    }

    void RemovePinSet()
    {
        for (int i = 0; i < 10; ++i)
        {
            pin[i].GetComponent<PinScript>().isLived = false;
            pin[i].GetComponent<PinScript>().SendMessage("CleanPin");
        }
    }
}
