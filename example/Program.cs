// The start: does the engine's part for the scripts in src/. It builds the Title and GamePlay
// scenes in code, runs frames, feeds keys from the terminal and prints what the GUI draws.
using System;
using System.Threading;
using UnityEngine;

public static class Program {

	const float deltaTime = 1f / 30;

	public static void Main () {
		Boot ("Title");
		float held = 0;
		string shown = null;
		while (true) {
			Input.anyKey = Input.anyKeyDown = false;
			while (Console.KeyAvailable) {
				var key = Console.ReadKey (true).Key;
				Input.anyKey = Input.anyKeyDown = true;
				float axis = key == ConsoleKey.LeftArrow || key == ConsoleKey.A ? -1 : key == ConsoleKey.RightArrow || key == ConsoleKey.D ? 1 : 0;
				if (axis != 0) {
					Input.horizontal = axis;
					held = 0.5f;
				}
			}
			// A terminal tells no key release: a steering key counts as held for a while after each press.
			held -= deltaTime;
			if (held <= 0)
				Input.horizontal = 0;
			Application.Frame (deltaTime);
			var line = string.Join (" | ", GUI.drawn);
			if (line != shown)
				Console.WriteLine (shown = line);
			Thread.Sleep (TimeSpan.FromSeconds (deltaTime));
		}
	}

	// Registers the scenes and loads the first one.
	public static void Boot (string scene) {
		Application.scenes["Title"] = Title;
		Application.scenes["GamePlay"] = GamePlay;
		Application.LoadLevel (scene);
		Application.Frame (0);
	}

	static void Title () {
		var title = new GameObject ("Main Camera").AddComponent<CameraFollow> ();
		title.skin = new GUISkin ();
		title.Logo = Art ("Logo");
	}

	static void GamePlay () {
		var skin = new GUISkin ();

		var meteor = Flying ("Meteor", "Enemy");
		meteor.AddComponent<SphereCollider> ();
		var coin = Flying ("Coin", "Coin");
		coin.AddComponent<BoxCollider> ();
		coin.AddComponent<Renderer> ();
		coin.AddComponent<Coin> ().obj = coin;

		var game = new GameObject ("GameManager") { tag = "GameManager" }.AddComponent<MainGame> ();
		game.EnemyType = new[] { meteor, coin };
		game.Time = 1;
		game.Speed = 20;
		game.skin = skin;
		game.ScoreBackground = Art ("ScoreBackground");

		var ship = new GameObject ("Player") { tag = "Player" };
		ship.transform.localScale = new Vector3 (2, 1, 2);
		ship.AddComponent<Rigidbody> ();
		ship.AddComponent<BoxCollider> ();
		var player = ship.AddComponent<Player> ();
		player.MoveSpeed = 10;
		player.Model = new GameObject ("Model");
		player.Model.transform.SetParent (ship.transform);
		player.HitEffect = Prefab ("HitEffect", "Untagged", 1, 1);
		player.Plus200 = Prefab ("Plus200", "TextEffects", 1, 1);
		player.Minus200 = Prefab ("Minus200", "TextEffects", 1, 1);
		player.ShakeTexture = Art ("ShakeTexture");
		player.GetBackLabel = Art ("GetBackLabel");
		player.GameOverLabel = Art ("GameOverLabel");
		player.skin = skin;

		new GameObject ("Main Camera") { tag = "MainCamera" }.AddComponent<Animator> ();
		new GameObject ("Canvas") { tag = "Canvas" };
		new GameObject ("Track").AddComponent<Level> ();
	}

	// Meteors and coins: 2 units wide each way, so that at speed 80 they cannot pass the player between frames.
	static GameObject Flying (string name, string tag) {
		var prefab = Prefab (name, tag, 2, 6);
		var move = prefab.AddComponent<MoveOnDirection> ();
		move.Meteorit = true;
		move.ForwardDirection = -1;
		prefab.AddComponent<RotateOnAxis> ().speed = 90;
		return prefab;
	}

	// A prefab stays out of the running scene until Instantiate copies it.
	static GameObject Prefab (string name, string tag, float size, float lifetime) {
		var prefab = new GameObject (name) { tag = tag };
		Application.objects.Remove (prefab);
		prefab.transform.localScale = new Vector3 (size, size, size);
		prefab.AddComponent<DestroyOverTime> ().time = lifetime;
		return prefab;
	}

	static Texture Art (string name) {
		return new Texture { name = name };
	}
}
