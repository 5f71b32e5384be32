using UnityEngine;

public class RandomRotator : MonoBehaviour
{

    public float tumblemin;
    public float tumblemax;
    private float speed;

    // Use this for initialization
    void Start()
    {
        // Chosen once, so each instance tumbles at its own fixed rate.
        speed = Random.Range(tumblemin, tumblemax);
    }

    // Update is called once per frame
    void Update()
    {
        // The same speed is applied on all three axes, giving an irregular tumble.
        transform.Rotate(new Vector3(0, 0, speed) * Time.deltaTime);
        transform.Rotate(new Vector3(0, speed, 0) * Time.deltaTime);
        transform.Rotate(new Vector3(speed, 0, 0) * Time.deltaTime);
    }
}
