/*
 * Tints this object's material with leColor once, at start.
 */
using UnityEngine;

public class ColorSwitch : MonoBehaviour
{
    public Color leColor;

	void Start ()
    {
        GetComponent<Renderer>().material.color = leColor;
    }
	
	void Update ()
    {
	}
}
