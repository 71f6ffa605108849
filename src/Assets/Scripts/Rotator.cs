using UnityEngine;

public class Rotator : MonoBehaviour {

    public float speed = 20.0f;

	// Update is called once per frame
	void Update () {

        // Frame-rate independent: speed is in degrees per second around negative z.
        transform.Rotate(0, 0, -speed * Time.deltaTime);
	}
}
