/*
 * Sets the pace and score: enemies spawn at the far end at a random x every Time seconds, and
 * every 2 s the speed rises by 0.5, the interval drops by 0.01 and 10 points are added. Update
 * caps these values, and OnGUI shows the score until game over.
 */
using UnityEngine;

public class MainGame : MonoBehaviour {

	public GameObject[] EnemyType;

	public float Time;
	public float Speed;
	public int Score;


	public GUISkin skin;

	public Texture ScoreBackground;

	// Use this for initialization
	void Start () {
		SpawnEnemyes ();
		Dificulty ();
		Score = 0;
	}

	void Update () {

		if (Speed >= 80) {
				Speed = 80;
		}
		if (Time <= 0.4f) {
				Time = 0.2f;
		}
		if (Score <= 0) {
				Score = 0;
		}
				
	}

	void Dificulty(){
		Speed += 0.5f;
		Time -= 0.01f;

		Invoke ("Dificulty", 2);

		Score += 10;
	}

	void SpawnEnemyes(){
		Instantiate (EnemyType[Random.Range(0,EnemyType.Length)], new Vector3 (Random.Range (-20, 20), 0, 80), Quaternion.identity);
		// Time is read again on each reschedule, so each shortening applies to the next spawn.
		Invoke ("SpawnEnemyes", Time);
	}

	void OnGUI(){
		GUI.skin = skin;

		if (!GameObject.FindGameObjectWithTag ("Player").GetComponent<Player> ().gameOver) {

				GUI.DrawTexture(new Rect(0,0,
						200,160), ScoreBackground);

				GUI.color = Color.black;
				skin.label.fontSize = 35;
				GUI.Label (new Rect(20,0,240,80), "" + Score);

				GUI.color = Color.white;
				skin.label.fontSize = 30;
				GUI.Label (new Rect(20,0,240,80), "" + Score);

		}
	}
}
