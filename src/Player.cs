/*
 * Controls the player ship in GamePlay: horizontal input slides it and tilts its model, and its
 * speed rises by 0.2 every 2 s up to 22. Staying outside x −10..10 for 3 s ends the run. OnGUI
 * then shows the game-over screen and, after a 1 s delay, reloads the scene on a key press. Enemy
 * hits knock the ship aside, stun it, shake the camera and take 200 points, and coins add 200
 * through the shared MainGame.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {
	
	public float MoveSpeed;

	public GameObject Model;

	public GameObject HitEffect;

	public Texture ShakeTexture;

	public Texture GetBackLabel;

	public Texture GameOverLabel;

	public GUISkin skin;

	public bool gameOver;

	public GameObject Plus200,Minus200;

	private Quaternion rotation;
	private Rigidbody rb;

	private bool canMove;

	private MainGame mainGame;

	private bool canQuit;

	/// <summary>
	/// Seconds left outside the edge before game over; set back to 3 while the ship is inside.
	/// </summary>
	private float t;

	// Use this for initialization
	void Start () {
		rotation = transform.rotation;
		rb = GetComponent<Rigidbody> ();

		mainGame = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<MainGame> ();

		canMove = true;
		gameOver = false;
		canQuit = false;

		IncreseSpeed ();

	}
	
	// Update is called once per frame
	void Update () {
		if (!gameOver) {
			PC_Controlls ();

			EdgeCheck();

			if (MoveSpeed >= 22) {
				MoveSpeed = 22;
			}
		}

		// Objects tagged TextEffects are moved under the Canvas every frame, including any spawned
		// since the last frame.
		GameObject[] tx = GameObject.FindGameObjectsWithTag("TextEffects");
		for (int a = 0; a < tx.Length; a++) {
			tx[a].transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform);
		}

	}

	void IncreseSpeed(){
		MoveSpeed += 0.2f;
		Invoke ("IncreseSpeed", 2);
	}

	void PC_Controlls(){

		transform.Translate (Vector3.right * Time.deltaTime * MoveSpeed * Input.GetAxis ("Horizontal"));

		// During the 0.6 s stun canMove is false, so steering does not clear the knockback
		// velocity.
		if(Input.GetAxis ("Horizontal") > 0 && canMove){
			rotation = Quaternion.Euler(new Vector3 (0,0, - 45));
			rb.velocity = Vector3.zero;
		}else if(Input.GetAxis ("Horizontal") < 0 && canMove){
			rotation = Quaternion.Euler(new Vector3 (0,0, 45));
			rb.velocity = Vector3.zero;
		}else{
			rotation = Quaternion.Euler(new Vector3 (0,0, 0));
		}
		// Eases the model toward the target tilt at a rate of 6·deltaTime, so it tilts over
		// several frames rather than snapping.
		Model.transform.rotation = Quaternion.Lerp (Model.transform.rotation, rotation, 6 * Time.deltaTime);

	}

	void MOBILE_Controlls(){

		transform.Translate (Vector3.right * Time.deltaTime * MoveSpeed * Input.GetAxis ("Horizontal"));

		if(Input.GetTouch (0).position.x > 0 && canMove){
			rotation = Quaternion.Euler(new Vector3 (0,0, - 45));
			rb.velocity = Vector3.zero;
		}else if(Input.GetTouch (0).position.x < 0 && canMove){
			rotation = Quaternion.Euler(new Vector3 (0,0, 45));
			rb.velocity = Vector3.zero;
		}else{
			rotation = Quaternion.Euler(new Vector3 (0,0, 0));
		}
		Model.transform.rotation = Quaternion.Lerp (Model.transform.rotation, rotation, 6 * Time.deltaTime);
		
	}

	void EdgeCheck(){
		if(transform.position.x < -10 || transform.position.x > 10){

			t -= Time.deltaTime;

			// At 60 fps the 3 s countdown lasts about 180 frames outside the edge.
			if(t < 0){
				GameOver();
			}

		}else{
			t = 3;
		}
	}

	void GameOver(){

		gameOver = true;

		// canQuit turns on 1 s later, so a key still held at the end does not restart the run at
		// once.
		StartCoroutine ("setCanQuit");

	}

	IEnumerator setCanQuit(){

		yield return new WaitForSeconds (1);
		canQuit = true;
	}
	
	void OnGUI(){
		GUI.skin = skin;

		if (gameOver) {

			GUI.color = Color.black;
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), ShakeTexture);

			GUI.color = Color.white;
			GUI.DrawTexture(new Rect(Screen.width/2 - 200 , 0 ,400,400), GameOverLabel);

			if(canQuit){
				GUI.Label(new Rect(Screen.width/2 - 180 ,Screen.height/2 - 100 ,500,100), "Press Any Key To Continue");
			}

			GUI.color = Color.white;

			// Reloading GamePlay restarts the run and all its state.
			if(Input.anyKey && canQuit){
				Application.LoadLevel("GamePlay");
			}
		
		}else{
			if(transform.position.x < -10 || transform.position.x > 10){
				GUI.color = Color.black;
				GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), ShakeTexture);

				GUI.color = Color.white;
				GUI.DrawTexture(new Rect(Screen.width/2 - 180 ,Screen.height/2 - 300,400,400), GetBackLabel);
				
				GUI.color = Color.red;
				skin.label.fontSize = 80;
				GUI.Label(new Rect(Screen.width/2 -65, 20,200,100), t.ToString("F2"));

				skin.label.fontSize = 28;
				GUI.color = Color.white;
			}
		}
	}

	void OnTriggerEnter(Collider coll){
		if (coll.gameObject.tag == "Enemy") {
			// A ship right of the enemy is pushed right, otherwise left, and the hit effect goes
			// on the enemy's side facing the ship, half its x scale from its centre.
			if(transform.position.x > coll.gameObject.transform.position.x){
				rb.AddForce(transform.right * 400);
				Instantiate(HitEffect, new Vector3(coll.transform.position.x + coll.transform.localScale.x /2, coll.transform.position.y, coll.transform.position.z), Quaternion.identity);
			}else{
				rb.AddForce(- transform.right * 400);
				Instantiate(HitEffect, new Vector3(coll.transform.position.x - coll.transform.localScale.x /2, coll.transform.position.y, coll.transform.position.z), Quaternion.identity);
			}
			// Speed drops to 9 and climbs again by IncreseSpeed's 0.2 every 2 s.
			MoveSpeed = 9;
			canMove = false;

			StartCoroutine ("stun");

			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Animator>().SetBool("Shake", true);
			StartCoroutine("SetCameraFalse");

			// Checked before the deduction, so the popup appears whenever there were 200 to take.
			if(mainGame.Score >= 200){
				Instantiate(Minus200, new Vector3(0,0), Quaternion.identity);
			}

			// May go below zero here; MainGame.Update raises it back to 0.
			mainGame.Score -= 200;

			// Turning off the enemy's collider makes each enemy hit only once.
			coll.gameObject.GetComponent<SphereCollider>().enabled = false;
		}

		if (coll.gameObject.tag == "Coin" && !gameOver) {
			mainGame.Score += 200;

			// The coin then fades, grows and turns off its own collider.
			coll.gameObject.GetComponent<Coin>().Collected = true;

			Instantiate (Plus200,new Vector3(0,0), Quaternion.identity);
		}
	}

	IEnumerator SetCameraFalse(){
		yield return new WaitForSeconds (0.3f);
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Animator>().SetBool("Shake", false);
	}

	IEnumerator stun(){
		yield return new WaitForSeconds (0.6f);
		canMove = true;
	}

}
