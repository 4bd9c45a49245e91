/*
 * Title screen: shows a prompt, and on any key press switches to a loading message and loads the
 * GamePlay scene.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public  string label;
	public GUISkin skin;
	public Texture Logo;
	
	// Use this for initialization
	void Start () {
		label = "Press any key to play !";
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.anyKeyDown){
			label = "Loading ... ";
			Application.LoadLevel("GamePlay");
		}

	}

	void OnGUI(){
		GUI.skin = skin;

		// Drawn first, larger and 10 px right and 5 px lower, so it shows as a shadow behind the
		// white text.
		GUI.color = Color.black;
		skin.label.fontSize = 29;
		GUI.Label (new Rect(Screen.width/2-130,Screen.height-75,340,200), "<b>" + label + "</b>");

		GUI.color = Color.white;
		skin.label.fontSize = 28;
		GUI.Label (new Rect(Screen.width/2-140,Screen.height-80,320,200), label);

		GUI.DrawTexture (new Rect (0, -40, 200, 200), Logo);
	}
}
