using UnityEngine;

public class DestroyOverTime : MonoBehaviour {

	public float time;

	// Use this for initialization
	void Start () {
		// Removes the object `time` seconds after it starts.
		Destroy (gameObject, time);
	}
	
}
