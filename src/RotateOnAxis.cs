using UnityEngine;

public class RotateOnAxis : MonoBehaviour {

	public float speed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins at `speed` degrees per second around the local up axis.
		transform.Rotate (speed * Time.deltaTime * Vector3.up);
	}
}
