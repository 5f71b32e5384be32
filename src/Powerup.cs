using UnityEngine;

/// <summary>
/// Has no behaviour; pickups are recognised by name in Player.
/// </summary>
public class Powerup : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
