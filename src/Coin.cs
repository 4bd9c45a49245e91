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
			// Scale grows by about ×1.33 for each 1/60 s at any frame rate, so it grows quickly.
			transform.localScale = transform.localScale * Mathf.Pow(4f / 3f, Time.deltaTime * 60);
			GetComponent<BoxCollider>().enabled = false;
		}
	}
}
