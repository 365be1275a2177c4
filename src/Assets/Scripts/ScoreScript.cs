/*
 * Shows a score that gains one point each time more than three seconds pass while a live player
 * exists. Each new value is pushed to the game manager as its temporary score.
 */
using UnityEngine;

using UnityEngine.UI;

public class ScoreScript : MonoBehaviour {

	private float tparam;
	private int score;
	private int scorerate;
	public Text scoretxt;

	private Transform player;
	private Transform gamemanager;

	private WWW www;
	
	public void addScore (int s)
	{
		score += s;
	}

	private string getHighscore ()
	{
		return ((GameManagerScript)GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript))).getHighscore();
	}

	// Use this for initialization
	public void Start () {
		score = 0;
		tparam = 0f;
		scorerate = 3;
		scoretxt = (Text)GameObject.Find("ScoreText").GetComponent(typeof(Text));
		getHighscore();
	}
	
	// Update is called once per frame
	public void Update () {
		tparam += Time.deltaTime;

		// Player and game manager are looked up by name every frame until found, because either
		// may appear later.
		if (!player && GameObject.Find ("Player")) player = GameObject.Find ("Player").transform;
		if (!gamemanager && GameObject.Find ("GameManager")) gamemanager = GameObject.Find ("GameManager").transform;

		// If time is greater than score rate, increase Score Per Second
		if (player && !((PlayerStatsScript)player.GetComponent (typeof(PlayerStatsScript))).isDead () && tparam > scorerate) {

			// The timer keeps running while no player exists, so once more than 3 s have passed
			// the first point comes on the first frame a live player is found.
			addScore (1);
			if (gamemanager)
				((GameManagerScript)gamemanager.GetComponent(typeof(GameManagerScript))).setTempScore(score);

			// Reset time
			tparam = 0f;
		}
		
		scoretxt.text = "Score: " + score;
	}
}
