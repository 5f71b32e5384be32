/*
 * At start, turns the object to face the world point under the mouse, taking the camera-to-object
 * height gap as the screen depth. It does not track the mouse after that.
 */
using UnityEngine;

public class Following : MonoBehaviour
{
    Vector3 target;
	void Start ()
    {
        var mousePos = Input.mousePosition;
        mousePos.z = -(transform.position.y - Camera.main.transform.position.y);
        target = Camera.main.ScreenToWorldPoint(mousePos);
        transform.LookAt(target);
    }
	
	void Update ()
    {

    }
}
