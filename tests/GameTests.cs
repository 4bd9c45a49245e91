/*
 * Each test reboots a scene through Program.Boot, which clears every object and timer that the
 * static stub holds, then sets the Input fields directly and steps frames with Run. After that it
 * reads component fields, tagged objects and the GUI.drawn list from the last frame. Times are
 * counted in whole frames of 1/30 second, so a span like 0.5 means 15 frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one scene runs at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {

	const float deltaTime = 1f / 30;

	static void Run (float seconds) {
		// Rounding keeps float error from adding or dropping a frame: Run(1) is 30 frames and
		// Run(deltaTime) is exactly one.
		for (int i = 0; i < System.Math.Round (seconds / deltaTime); i++)
			Application.Frame (deltaTime);
	}

	static MainGame Play () {
		Input.anyKey = Input.anyKeyDown = false;
		Input.horizontal = 0;
		Program.Boot ("GamePlay");
		// Boot's Frame(0) only swaps in the pending scene, so this first real frame is the one
		// that calls Start, then Update and OnGUI, on the new behaviours.
		Run (deltaTime);
		return Find ("GameManager").GetComponent<MainGame> ();
	}

	static GameObject Find (string tag) {
		return GameObject.FindGameObjectWithTag (tag);
	}

	static GameObject[] Flying () {
		return GameObject.FindGameObjectsWithTag ("Enemy").Concat (GameObject.FindGameObjectsWithTag ("Coin")).ToArray ();
	}

	[Fact]
	public void TitleKeyLoadsGamePlay () {
		Input.anyKey = Input.anyKeyDown = false;
		Program.Boot ("Title");
		Run (deltaTime);
		Assert.Contains ("Press any key to play !", GUI.drawn);
		Input.anyKey = Input.anyKeyDown = true;
		Run (deltaTime);
		Assert.Contains ("Loading ... ", GUI.drawn);
		Input.anyKey = Input.anyKeyDown = false;
		// GUI.drawn holds only the last frame's output, so this third frame shows the gameplay HUD
		// with no title text left over.
		Run (deltaTime);
		Assert.NotNull (Find ("Player"));
		Assert.Equal (new[] { "[ScoreBackground]", "0", "0" }, GUI.drawn);
	}

	[Fact]
	public void SpawnsAndDifficultyRise () {
		var game = Play ();
		var first = Assert.Single (Flying ());
		// Spawns appear at z 80, and the x range checked is -20 to 19.
		Assert.Equal (80, first.transform.position.z);
		Assert.InRange (first.transform.position.x, -20, 19);
		Assert.Equal (20.5f, game.Speed);
		Run (1);
		Assert.Equal (2, Flying ().Length);
		Run (1);
		Assert.Equal (21f, game.Speed);
		Assert.Equal (0.98f, game.Time, 4);
		Assert.Equal (10, game.Score);
		Assert.Equal (new[] { "[ScoreBackground]", "10", "10" }, GUI.drawn);

		// Out-of-range values are set on purpose, to check that the next frame pulls them back to
		// 80, 0.2 and 0.
		game.Speed = 100;
		game.Time = 0.4f;
		game.Score = -50;
		Run (deltaTime);
		Assert.Equal (80, game.Speed);
		Assert.Equal (0.2f, game.Time);
		Assert.Equal (0, game.Score);
	}

	[Fact]
	public void MeteorsFollowSpeedSpinAndExpire () {
		var game = Play ();
		var meteor = Object.Instantiate (game.EnemyType[0], new Vector3 (0, 0, 40), Quaternion.identity);
		Run (deltaTime);
		float z = meteor.transform.position.z;
		Run (deltaTime);
		// The meteor moves Speed × deltaTime toward the player each frame, and it has turned 90
		// degrees a second for two frames.
		Assert.Equal (z - game.Speed * deltaTime, meteor.transform.position.z, 3);
		Assert.Equal (2 * 90 * deltaTime, meteor.transform.rotation.eulerAngles.y, 3);
		game.Speed = 40;
		Run (deltaTime);
		// The frame measured at 563 moved the meteor at 20.5, and the next one at the new 40, so
		// the two steps add up.
		Assert.Equal (z - (20.5f + 40) * deltaTime, meteor.transform.position.z, 3);
		Run (6);
		// Flying prefabs get a six-second lifetime in Program.Flying, so by now this copy is
		// destroyed.
		Assert.Null (GameObject.FindGameObjectsWithTag ("Enemy").FirstOrDefault (o => o == meteor));
	}

	[Fact]
	public void SteeringMovesAndTiltsTheShip () {
		Play ();
		var player = Find ("Player").GetComponent<Player> ();
		Input.horizontal = 1;
		Run (deltaTime);
		Assert.Equal (10.2f * deltaTime, player.transform.position.x, 4);
		Run (1);
		Assert.True (player.Model.transform.rotation.eulerAngles.z < -40);
		Input.horizontal = -1;
		Run (1);
		Assert.True (player.Model.transform.rotation.eulerAngles.z > 40);
		Input.horizontal = 0;
		Run (1);
		Assert.InRange (player.Model.transform.rotation.eulerAngles.z, -1, 1);
		Assert.Equal (10.4f, player.MoveSpeed, 4);
		player.MoveSpeed = 30;
		Run (deltaTime);
		Assert.Equal (22, player.MoveSpeed);
	}

	[Fact]
	public void OffTrackCountdownEndsTheGameAndAKeyRestarts () {
		Play ();
		var player = Find ("Player");
		player.transform.position = new Vector3 (11, 0);
		Run (0.5f);
		// After 15 frames off the track, the countdown shows 2.50.
		Assert.Equal (new[] { "[ScoreBackground]", "0", "0", "[ShakeTexture]", "[GetBackLabel]", "2.50" }, GUI.drawn);
		player.transform.position = new Vector3 (0, 0);
		Run (deltaTime);
		player.transform.position = new Vector3 (-11, 0);
		// The earlier frame back on the track restarts the countdown, so 87 frames later 0.10 is
		// left and the next six frames end the game.
		Run (2.9f);
		Assert.Contains ("0.10", GUI.drawn);
		Run (0.2f);
		Assert.Equal (new[] { "[ShakeTexture]", "[GameOverLabel]" }, GUI.drawn);
		Input.anyKey = true;
		Run (0.5f);
		// A key held too soon after game over does not restart; the continue prompt comes first.
		Assert.Same (player, Find ("Player"));
		Input.anyKey = false;
		Run (0.5f);
		Assert.Equal (new[] { "[ShakeTexture]", "[GameOverLabel]", "Press Any Key To Continue" }, GUI.drawn);
		Input.anyKey = true;
		Run (2 * deltaTime);
		Assert.NotSame (player, Find ("Player"));
		Assert.False (Find ("Player").GetComponent<Player> ().gameOver);
	}

	[Fact]
	public void MeteorHitKnocksBackStunsShakesAndCosts200 () {
		var game = Play ();
		var player = Find ("Player");
		var shake = Find ("MainCamera").GetComponent<Animator> ().parameters;
		game.Score = 100;
		// The player box has half-sizes 1, 0.5 and 1 and the meteor's are 1 each way. Offsets of 1
		// in x and 1 in z give 2 < 4 in both, so they overlap in the first frame's physics pass.
		var meteor = Object.Instantiate (game.EnemyType[0], new Vector3 (1, 0, 1), Quaternion.identity);
		Run (deltaTime);
		Assert.Equal (0, game.Score);
		Assert.Empty (GameObject.FindGameObjectsWithTag ("TextEffects"));
		// A meteor on the player's right pushes it left at 8; the one placed on the left at 643
		// pushes it right at 8.
		Assert.Equal (-8, player.GetComponent<Rigidbody> ().velocity.x);
		Assert.Equal (9, player.GetComponent<Player> ().MoveSpeed);
		Assert.False (meteor.GetComponent<SphereCollider> ().enabled);
		Assert.True (shake["Shake"]);
		Assert.Equal (0, GameObject.FindGameObjectsWithTag ("Untagged").Single (o => o.name == "HitEffect").transform.position.x);
		Input.horizontal = 1;
		Run (0.3f);
		Assert.False (shake["Shake"]);
		Assert.Equal (-8, player.GetComponent<Rigidbody> ().velocity.x);
		Run (0.4f);
		Assert.Equal (0, player.GetComponent<Rigidbody> ().velocity.x);

		Input.horizontal = 0;
		game.Score = 200;
		Object.Instantiate (game.EnemyType[0], player.transform.position + new Vector3 (-1, 0), Quaternion.identity);
		Run (deltaTime);
		Assert.Equal (0, game.Score);
		// The second hit, taken with a score of 200, leaves one TextEffects object, while the
		// first, at 100, left none.
		Assert.Single (GameObject.FindGameObjectsWithTag ("TextEffects"));
		Assert.Equal (8, player.GetComponent<Rigidbody> ().velocity.x);
	}

	[Fact]
	public void CoinGives200OnlyWhileTheGameRuns () {
		var game = Play ();
		var player = Find ("Player").GetComponent<Player> ();
		var coin = Object.Instantiate (game.EnemyType[1], new Vector3 (0, 0, 1), Quaternion.identity);
		// The first frame registers the overlap, and the second lets the coin's reaction show.
		Run (2 * deltaTime);
		Assert.Equal (200, game.Score);
		Assert.Same (Find ("Canvas").transform, Find ("TextEffects").transform.parent);
		Assert.True (coin.GetComponent<Renderer> ().material.color.a < 1);
		Assert.False (coin.GetComponent<BoxCollider> ().enabled);

		// With gameOver set, a coin in the same place adds nothing.
		player.gameOver = true;
		Object.Instantiate (game.EnemyType[1], new Vector3 (0, 0, 1), Quaternion.identity);
		Run (deltaTime);
		Assert.Equal (200, game.Score);
	}
}
