/*
 * Tracks whether one pin still stands. InitPin records the pin's current position as its reference
 * and marks it standing. CheckPinLive later marks it down if it has tilted or moved too far, and
 * CleanPin parks it away from the lane.
 */
using UnityEngine;

public class PinScript : MonoBehaviour
{
    public bool isLived;
    public Vector3 initPos;

    public AudioClip[] sndPin;

    public void CheckPinLive()
    {
        Vector3 pinPos = transform.position;
        Vector3 pinRot = transform.rotation.eulerAngles;

        // Euler angles come back in 0 to 360, so a tilt of more than 30 degrees either way falls
        // between 30 and 330. For example, 340 is a 20 degree lean and still counts as standing,
        // but 45 does not.
        if ((pinRot.x < 330 && pinRot.x > 30) || (pinRot.z < 330 && pinRot.z > 30))
        {//Pin의 기울어짐이 30도를 초과하는 경우 
            isLived = false;
            return;
        }
        else if ((initPos.x + 0.1f < pinPos.x) || (initPos.y + 0.1f < pinPos.y) || (initPos.z + 0.1f < pinPos.z)
            || (initPos.x - 0.1f > pinPos.x) || (initPos.y - 0.1f > pinPos.y) || (initPos.z - 0.1f > pinPos.z))
        {
            //Pin의 위치가 0.1이상 차이가 나면... 
            isLived = false;
            return;
        }
        else
        {
            isLived = true;
        }
    }

    void InitPin()
    {
        initPos = transform.position;
        isLived = true;
    }

    void CleanPin()
    {
        transform.position = new Vector3(50, 0, 0);
    }

    void OnCollisionEnter(Collision _col)
    {
        string tagOfCollider = _col.collider.tag;

        if (tagOfCollider == "Ball")
        {
            AudioSource.PlayClipAtPoint(sndPin[0], transform.position, 1.0f);
        }
    }
}
