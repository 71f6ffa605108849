using UnityEngine;

/// <summary>
/// This class will draw a visible spehere over a gameobject and is 
/// used solely for debugging purposes.
/// </summary>
public class DebugEmptyObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

    //DEBUGGING
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        // A 0.3-unit yellow sphere shows in the Scene view whether or not the object is selected.
        Gizmos.DrawSphere(transform.position, 0.3f);
    }
}
