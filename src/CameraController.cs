/*
 * Keeps the camera at the offset from playa measured at start. LateUpdate applies it after the
 * frame's movement has happened.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject playa;
    private Vector3 offset;

    void Start ()
    {
        offset = transform.position - playa.transform.position;
    }
	
	void LateUpdate ()
    {
        transform.position = playa.transform.position + offset;
    }
}
