using UnityEngine;

public class Coin : MonoBehaviour {

	public bool Collected;
	public GameObject obj;
		  
	// Use this for initialization
	void Start () {
		Collected = false;
	}
		
	// Update is called once per frame
	void Update () {
		// Once collected, alpha fades by 1 per second and the collider is turned off so the coin
		// counts only once.
		if (Collected) {
			obj.gameObject.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f ,obj.gameObject.GetComponent<Renderer>().material.color.a - Time.deltaTime);
			// Scale is multiplied by deltaTime × 80 each frame. At 60 fps that is about ×1.33, so
			// it grows quickly.
			transform.localScale = new Vector3(transform.localScale.x * Time.deltaTime * 80,transform.localScale.y * Time.deltaTime * 80,transform.localScale.z * Time.deltaTime * 80);
			GetComponent<BoxCollider>().enabled = false;
		}
	}
}
