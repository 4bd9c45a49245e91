/*
 * Moves its object each frame along its local forward and right axes, scaled by the two direction
 * multipliers; meteors take their speed from the game manager.
 */
using UnityEngine;

public class MoveOnDirection : MonoBehaviour {

	public float Speed;
	public int ForwardDirection = 1;
	public int RightDirection;

	public bool Meteorit;


	// Use this for initialization
	void Start () {
		if (Meteorit) {
			Speed = GameObject.FindGameObjectWithTag("GameManager").GetComponent<MainGame>().Speed;
		}

	}
	
	// Update is called once per frame
	void Update () {

		// Read again every frame so meteors speed up as the game does.
		if (Meteorit) {
			Speed = GameObject.FindGameObjectWithTag("GameManager").GetComponent<MainGame>().Speed;
		}

		transform.Translate (Vector3.forward * Time.deltaTime * Speed * ForwardDirection);
		transform.Translate (Vector3.right * Time.deltaTime * Speed * RightDirection);
	}
}
