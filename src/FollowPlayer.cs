/*
 * Homes in on the object tagged Player. Each frame it turns part of the way toward the target and
 * then moves along its own facing, so it curves onto the target instead of snapping.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour {
 
    public float moveSpeed = 3;
    public float rotationSpeed = 3;
 
    Transform myTransform;
    GameObject targetP;
    Transform target; 
    void Awake(){
        myTransform = transform;
    }
 
    void Start () {
        targetP = GameObject.FindWithTag("Player");
        if(targetP!= null)
        {
            target = targetP.transform;
            transform.LookAt(target);
        }
    }
    void Update () {
        if(targetP){
            if (target) {
                // The Slerp factor is a fraction of the remaining angle; e.g. rotationSpeed 3 at
                // 0.02 s per frame closes 6% of the angle each frame.
                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
                myTransform.position += myTransform.forward * moveSpeed * Time.deltaTime;
            }
        }
    }
}
