/*
 * Moves the object along world forward from its start by a time-based offset that wraps at
 * tileSizeZ, looping a tiled background.
 */
using UnityEngine;

public class Done_BGScroller : MonoBehaviour
{
    public float scrollSpeed;
    public float tileSizeZ;
    private Vector3 startPosition;

    void Start(){
        startPosition = transform.position;
    }

    void Update(){
        float newPosition = Mathf.Repeat (Time.time * scrollSpeed, tileSizeZ);
        transform.position = startPosition + Vector3.forward * newPosition;
    }
}
