/*
 * Keeps one persistent game-session object that holds the logged-in nick, weapon selections,
 * difficulty, score, respawn point and the unlocked and upgraded weapon flags. Public UI handlers
 * check the input fields, copy their text into private fields, then start coroutines that post
 * forms to the backend and write the outcome into msgUI. A successful login starts both
 * weapon-list downloads and loads "lvl1". The loaded flags tell other scripts when the weapon
 * arrays are filled. Highscore coroutines fetch, compare and update the player's best score, and
 * the show methods switch among the five MainMenu child panels.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class GameManagerScript : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start to the most recently started manager; other scripts reach the shared state
	/// through it.
	/// </summary>
	[NonSerialized]
	public static GameManagerScript instance;
	public Transform player;
	/// <summary>
	/// Primary and secondary selections hold three slots each; Start fills the defaults before any
	/// setter runs.
	/// </summary>
	private int[] _primaryselection;
	private int[] _secondaryselection;
	private int _specialselection;
	private Transform playerinstance;
	public Vector3 playerrespawnposition;
	public int score;
	public int difficulty = 3;
	/// <summary>
	/// Set to true only after a weapon download succeeds, so readers can tell whether
	/// unlocked_weapons is ready to use.
	/// </summary>
	private bool STATUS_unlocked_weapons_loaded;
	private bool STATUS_upgraded_weapons_loaded;
	/// <summary>
	/// Replaced with a new array whose length is the number of comma-separated values in the server
	/// response.
	/// </summary>
	public bool[] unlocked_weapons;
	public bool[] upgraded_weapons;
	public InputField nickUI;
	public InputField mailUI;
	public InputField passUI;
	public InputField rpassUI;
	public InputField codeUI;
	public Text msgUI;
	private string nick;
	private string mail;
	private string pass;
	private string code;
	private WWW www;
	public bool devmode;
	private string URL_auth = "https://www.game-backend.example/unity/Dotalypse/auth.php";
	private string URL_weaponmanager = "http://www.game-backend.example/unity/Dotalypse/weaponmanager.php";
	private string URL_highscore = "http://www.game-backend.example/unity/Dotalypse/score.php";
	private string URL_updatehighscore = "http://www.game-backend.example/unity/Dotalypse/updatescore.php";
	private string URL_gethighscorelist = "http://www.game-backend.example/unity/Dotalypse/showhighscoresunity.php";
	private string dbhash = "YOUR_DB_HASH";
	/// <summary>
	/// Raw response text from the score endpoint. It stays null until the first successful fetch,
	/// and COcheckScore parses it as an int.
	/// </summary>
	private string highscore;
	
	public void setNickUI ( InputField u )
	{
		this.nickUI = u;
	}

	public void setMailUI ( InputField u )
	{
		this.mailUI = u;
	}

	public void setPassUI ( InputField u )
	{
		this.passUI = u;
	}

	public void setRPassUI ( InputField u )
	{
		this.rpassUI = u;
	}

	public void setCodeUI ( InputField u )
	{
		this.codeUI = u;
	}

	public void changeAmbientIntensity ( )
	{
		// The ambient light intensity follows the slider value directly, with no clamping or
		// scaling.
		RenderSettings.ambientIntensity = GameObject.Find("AmbientSlider").GetComponent<Slider>().value;
	}

	public String getUser ( )
	{
		return this.nick;
	}

	public void setPlayerInstance ( Transform p )
	{
		this.playerinstance = p;
	}

	public Transform getPlayerInstance ( )
	{
		return this.playerinstance;
	}

	public int getDifficulty ( )
	{
		return this.difficulty;
	}

	public void setDifficulty ( int d )
	{
		this.difficulty = d;
	}

	public void setPrimarySelection ( int[] primaryselection )
	{
		this._primaryselection = primaryselection;
	}

	public void setSecondarySelection ( int[] secondaryselection )
	{
		this._secondaryselection = secondaryselection;
	}

	public void setSpecialSelection ( int specialselection )
	{
		this._specialselection = specialselection;
	}

	public int[] getPrimarySelection ( )
	{
		return this._primaryselection;
	}

	public int[] getSecondarySelection ( )
	{
		return this._secondaryselection;
	}

	public int getSpecialSelection ( )
	{
		return this._specialselection;
	}

	public void Start ( )
	{
		// Default loadout used until a selection screen calls the setters.
		_primaryselection = new int[] { 0, 1, 0 };
		_secondaryselection = new int[] { 8, 8, 8 };
		_specialselection = 13;
		GameManagerScript.instance = this;
		score = 0;
		// Keeps this object alive across LoadLevel, so its fields and any running coroutines
		// survive the change to "lvl1".
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		// A Player already in the scene means gameplay is running, so the main menu panel is
		// hidden.
		if (GameObject.Find("Player"))
		{
			showMainMenuPanel(false);
		}
		// In dev mode the credentials are preset, so the backend calls send a fixed nick and
		// password without a login.
		if (devmode)
		{
			nick = "test";
			pass = "test";
		}
	}

	private void enableUI ( )
	{
		// First turns on every direct child of UserInterface, then enables the individual HUD
		// images and texts that live inside them.
		int childCount = GameObject.Find("UserInterface").transform.GetChildCount();
		for (int i = 0; i < childCount; i++)
		{
			GameObject.Find("UserInterface").transform.GetChild(i).gameObject.active = true;
		}
		GameObject.Find("SpawnPointsImage").GetComponent<RawImage>().enabled = true;
		GameObject.Find("NSpawnPointsImage").GetComponent<RawImage>().enabled = true;
		GameObject.Find("NSpawnPointsText").GetComponent<Text>().enabled = true;
		GameObject.Find("HighScoreText").GetComponent<Text>().enabled = true;
		GameObject.Find("ScoreText").GetComponent<Text>().enabled = true;
	}

	public void OnLevelWasLoaded ( int level )
	{
		// Only the scene with build index 1 gets its HUD enabled. Other levels leave the UI as it
		// is.
		if (level == 1)
		{
			enableUI();
		}
	}

	public void showHighscoreMenu ( bool b )
	{
		// The MainMenu children are used as 0 main, 1 highscore, 2 game over, 3 difficulty and 4
		// statistics. Each show method sets its own panel to b and turns the other four off.
		GameObject.Find("MainMenu").transform.GetChild(0).gameObject.active = false;
		GameObject.Find("MainMenu").transform.GetChild(1).gameObject.active = b;
		GameObject.Find("MainMenu").transform.GetChild(2).gameObject.active = false;
		GameObject.Find("MainMenu").transform.GetChild(3).gameObject.active = false;
		GameObject.Find("MainMenu").transform.GetChild(4).gameObject.active = false;
	}

	public void showMainMenuPanel ( bool b )
	{
		GameObject.Find("MainMenu").transform.GetChild(0).gameObject.active = b;
		GameObject.Find("MainMenu").transform.GetChild(1).gameObject.active = false;
		GameObject.Find("MainMenu").transform.GetChild(2).gameObject.active = false;
		GameObject.Find("MainMenu").transform.GetChild(3).gameObject.active = false;
		GameObject.Find("MainMenu").transform.GetChild(4).gameObject.active = false;
	}

	public void showGameOverMenu ( bool b )
	{
		GameObject.Find("MainMenu").transform.GetChild(0).gameObject.active = false;
		GameObject.Find("MainMenu").transform.GetChild(1).gameObject.active = false;
		GameObject.Find("MainMenu").transform.GetChild(2).gameObject.active = b;
		GameObject.Find("MainMenu").transform.GetChild(3).gameObject.active = false;
		GameObject.Find("MainMenu").transform.GetChild(4).gameObject.active = false;
	}

	public void showDifficultyMenu ( bool b )
	{
		GameObject.Find("MainMenu").transform.GetChild(0).gameObject.active = false;
		GameObject.Find("MainMenu").transform.GetChild(1).gameObject.active = false;
		GameObject.Find("MainMenu").transform.GetChild(2).gameObject.active = false;
		GameObject.Find("MainMenu").transform.GetChild(3).gameObject.active = b;
		GameObject.Find("MainMenu").transform.GetChild(4).gameObject.active = false;
	}

	public void showStatisticsMenu ( bool b )
	{
		GameObject.Find("MainMenu").transform.GetChild(0).gameObject.active = false;
		GameObject.Find("MainMenu").transform.GetChild(1).gameObject.active = false;
		GameObject.Find("MainMenu").transform.GetChild(2).gameObject.active = false;
		GameObject.Find("MainMenu").transform.GetChild(3).gameObject.active = false;
		GameObject.Find("MainMenu").transform.GetChild(4).gameObject.active = b;
	}

	public void setRespawnPosition ( int x, int z )
	{
		// Only x and z are taken, and the height is always 0.
		this.playerrespawnposition = new Vector3(x, 0, z);
	}

	public Vector3 getRespawnPosition ( )
	{
		return this.playerrespawnposition;
	}

	public void respawnPlayer ( )
	{
		// The spawn is skipped while an object named "Player" exists, so repeated calls do not
		// duplicate the player. The clone is renamed so later Find("Player") calls match it.
		if (!GameObject.Find("Player"))
		{
			var newPlayer = (UnityEngine.Object.Instantiate(player, playerrespawnposition, Quaternion.identity) as Transform);
			newPlayer.name = "Player";
			newPlayer.transform.position = playerrespawnposition;
			GameObject.Find("SpawnManager").GetComponent<SpawnManagerScript>().Initialize();
		}
		// Respawning closes the difficulty panel if it is open.
		if (GameObject.Find("MainMenu").transform.GetChild(3).gameObject.active)
		{
			GameObject.Find("MainMenu").transform.GetChild(3).gameObject.active = false;
		}
	}

	public bool isUnlockedWeaponsLoaded ( )
	{
		return this.STATUS_unlocked_weapons_loaded;
	}

	public bool isUpgradedWeaponsLoaded ( )
	{
		return this.STATUS_upgraded_weapons_loaded;
	}

	public bool[] getUnlockedWeapons ( )
	{
		return this.unlocked_weapons;
	}

	public int getUnlockedWeaponsLength ( )
	{
		return unlocked_weapons.Length;
	}

	public void setUnlockedWeapons ( int index, bool b )
	{
		// The index must fall inside the array built from the server response, or the assignment
		// throws.
		unlocked_weapons[index] = b;
	}

	public void setTempScore ( int s )
	{
		this.score = s;
	}

	public void checkScore ( )
	{
		StartCoroutine(COcheckScore());
	}

	private IEnumerator COcheckScore ( )
	{
		// Waits until the fetch has finished before comparing against highscore.
		yield return StartCoroutine(COgetHighscore());
		// If the fetch never succeeded, highscore is null and nothing is sent. For example, with
		// highscore "120" and score 150, "150" is posted and score becomes -1, so later checks
		// send nothing until setTempScore stores a new value.
		if ((highscore != null && score > int.Parse(highscore)))
		{
			updateHighscore(score);
			score = -1;
		}
	}

	private IEnumerator COgetHighscore ( )
	{
		var form = new WWWForm();
		form.AddField("db_hash", dbhash);
		form.AddField("login_nick", nick);
		var w = new WWW(URL_highscore, form);
		yield return w;
		if ((w.error != null))
		{
			Debug.Log(w.error);
		}
		else
		{
			// The text is cached for COcheckScore and also shown in the HUD.
			highscore = w.text;
			GameObject.Find("HighScoreText").GetComponent<Text>().text = "Highscore: " + w.text;
		}
		w.Dispose();
	}

	public void exitGame ( )
	{
		Application.Quit();
	}

	private IEnumerator COgetHighscoreList ( )
	{
		var form = new WWWForm();
		form.AddField("db_hash", dbhash);
		var w = new WWW(URL_gethighscorelist, form);
		yield return w;
		if ((w.error != null))
		{
			Debug.Log(w.error);
		}
		else
		{
			// The response alternates name and score. For "ann,50,bob,40," the split gives five
			// entries; the loop takes i=0 and i=2, then stops at i=4 because 4 < 4 is false, so an
			// unpaired trailing entry is ignored.
			var entries = w.text.Split(',');
			GameObject.Find("NameContent").GetComponent<Text>().text = String.Empty;
			// The score column starts with an extra newline, so it is one line lower than the name
			// column.
			GameObject.Find("ScoreContent").GetComponent<Text>().text = "\n";
			for (int i = 0; i < entries.Length - 1; i += 2)
			{
				GameObject.Find("NameContent").GetComponent<Text>().text = GameObject.Find("NameContent").GetComponent<Text>().text + entries[i] + "\n";
				GameObject.Find("ScoreContent").GetComponent<Text>().text = GameObject.Find("ScoreContent").GetComponent<Text>().text + entries[i + 1] + "\n";
			}
		}
		w.Dispose();
	}

	public void getHighscoreList ( )
	{
		StartCoroutine(COgetHighscoreList());
	}

	public String getHighscore ( )
	{
		// Returns whatever value an earlier finished fetch stored. The fetch started here only
		// updates highscore later.
		StartCoroutine(COgetHighscore());
		return highscore;
	}

	private IEnumerator COupdateHighscore ( String s )
	{
		var form = new WWWForm();
		form.AddField("db_hash", dbhash);
		form.AddField("login_nick", nick);
		form.AddField("score", s);
		var w = new WWW(URL_updatehighscore, form);
		yield return w;
		if ((w.error != null))
		{
			Debug.Log(w.error);
		}
		else
		{
			Debug.Log("NEW HIGHSCORE");
		}
		w.Dispose();
	}

	public void updateHighscore ( int s )
	{
		StartCoroutine(COupdateHighscore(s.ToString()));
	}

	private bool convertStringToBool ( String s )
	{
		// Any "0" gives false, and otherwise any "1" gives true. Next, "false" gives false and
		// "true" gives true, then the capitalised forms are tried the same way. Examples: "1" is
		// true, "0" is false, "True" is true, "False" is false, and an empty string is false.
		return !s.Contains("0") && (s.Contains("1") || (!s.Contains("false") && (s.Contains("true") || (!s.Contains("False") && s.Contains("True")))));
	}

	private IEnumerator COGetUnlocked ( )
	{
		var form = new WWWForm();
		form.AddField("db_hash", dbhash);
		form.AddField("db_nick", nick);
		form.AddField("db_method", "getUnlockedWeapons");
		var w = new WWW(URL_weaponmanager, form);
		yield return w;
		if ((w.error != null))
		{
			msgUI.text = w.error;
		}
		else
		{
			// Each comma-separated value becomes one flag, in server order.
			var values = w.text.Split(',');
			unlocked_weapons = new bool[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				unlocked_weapons[i] = convertStringToBool(values[i]);
			}
			STATUS_unlocked_weapons_loaded = true;
		}
		w.Dispose();
	}

	private IEnumerator COGetUpgraded ( )
	{
		var form = new WWWForm();
		form.AddField("db_hash", dbhash);
		form.AddField("db_nick", nick);
		form.AddField("db_method", "getUpgradedWeapons");
		var w = new WWW(URL_weaponmanager, form);
		yield return w;
		if ((w.error != null))
		{
			msgUI.text = w.error;
		}
		else
		{
			var values = w.text.Split(',');
			upgraded_weapons = new bool[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				upgraded_weapons[i] = convertStringToBool(values[i]);
			}
			STATUS_upgraded_weapons_loaded = true;
		}
		w.Dispose();
	}

	private void COGetUnlockedUpgraded ( )
	{
		// Both downloads run at the same time and set their own loaded flag, so either can finish
		// first.
		StartCoroutine(COGetUnlocked());
		StartCoroutine(COGetUpgraded());
	}

	private IEnumerator COLogin ( )
	{
		var form = new WWWForm();
		form.AddField("db_hash", dbhash);
		form.AddField("auth_user", nick);
		form.AddField("auth_pass", pass);
		form.AddField("auth_method", "method_login");
		var w = new WWW(URL_auth, form);
		yield return w;
		if ((w.error != null))
		{
			msgUI.text = w.error;
		}
		else
		{
			// Response codes are tested in order with Contains: "0" means success, "-1" means a
			// bad hash and "-2" means bad credentials. Any other text is shown as it is.
			if ((w.text.Contains("0")))
			{
				msgUI.text = "Login Successful!";
				if ((nick.Equals("SamplePlayer")))
				{
					msgUI.text = "ERROR DE MATCHMAKING";
				}
				COGetUnlockedUpgraded();
				// The level loads right after the downloads start. Because this object is
				// DontDestroyOnLoad, the coroutines finish in the new scene.
				Application.LoadLevel("lvl1");
			}
			else
			{
				if ((w.text.Contains("-1")))
				{
					msgUI.text = "Invalid HashCode.";
				}
				else
				{
					if ((w.text.Contains("-2")))
					{
						msgUI.text = "User or password incorrect.";
					}
					else
					{
						msgUI.text = w.text;
					}
				}
			}
		}
		w.Dispose();
	}

	public void newGame ( )
	{
		// The non-short-circuit | still tests both fields, and either one being empty blocks the
		// login.
		if ((nickUI.text.Equals(String.Empty) | passUI.text.Equals(String.Empty)))
		{
			msgUI.text = "Nick or Password can't be empty";
		}
		else
		{
			nick = nickUI.text;
			pass = passUI.text;
			StartCoroutine(COLogin());
		}
	}

	public void startNewLevel ( )
	{
		showMainMenuPanel(true);
		Application.LoadLevel("lvl1");
	}

	public void continueNextLevel ( )
	{
		Application.LoadLevel("lvl1");
	}

	private IEnumerator COGenerateCode ( )
	{
		var form = new WWWForm();
		form.AddField("db_hash", dbhash);
		form.AddField("auth_mail", mail);
		form.AddField("auth_method", "method_gencode");
		var w = new WWW(URL_auth, form);
		yield return w;
		if ((w.error != null))
		{
			msgUI.text = w.error;
		}
		else
		{
			Debug.Log(w.text);
			// "0" means the server sent a code to the mail address, and "-5" means the address is
			// unknown.
			if ((w.text.Contains("0")))
			{
				msgUI.text = "Check your Email inbox and enter the code below";
			}
			else
			{
				if ((w.text.Contains("-5")))
				{
					msgUI.text = "Mail doesn't exist";
				}
				else
				{
					msgUI.text = "Unknown error";
				}
			}
		}
		w.Dispose();
	}

	private IEnumerator COSubmitCode ( )
	{
		var form = new WWWForm();
		form.AddField("db_hash", dbhash);
		form.AddField("auth_mail", mail);
		form.AddField("auth_code", code);
		form.AddField("auth_method", "method_subcode");
		var w = new WWW(URL_auth, form);
		yield return w;
		if ((w.error != null))
		{
			msgUI.text = w.error;
		}
		else
		{
			if ((w.text.Contains("0")))
			{
				msgUI.text = "Enter your new password!";
				// A valid code switches the auth menu to the new-password tab, which ends in
				// changePassword.
				GameObject.Find("AuthMenu").GetComponent<UIAuthScript>().enableNewPasswordTab();
			}
			else
			{
				if ((w.text.Contains("-7")))
				{
					msgUI.text = "This code doesn't work with that Email";
				}
				else
				{
					if ((w.text.Contains("-5")))
					{
						msgUI.text = "This Email doesn't exist";
					}
					else
					{
						msgUI.text = "Unknown error";
					}
				}
			}
		}
		w.Dispose();
	}

	private IEnumerator COChangePassword ( )
	{
		var form = new WWWForm();
		form.AddField("db_hash", dbhash);
		form.AddField("auth_mail", mail);
		form.AddField("auth_code", code);
		form.AddField("auth_pass", pass);
		form.AddField("auth_method", "method_changepass");
		var w = new WWW(URL_auth, form);
		yield return w;
		if ((w.error != null))
		{
			msgUI.text = w.error;
		}
		else
		{
			// "0" means success, "-7" a wrong code for this mail, "-5" an unknown mail and "-3" a
			// password that is too short. The checks run in that order.
			if ((w.text.Contains("0")))
			{
				msgUI.text = "Password changed correctly!";
				// After a successful change the auth menu returns to the login tab.
				GameObject.Find("AuthMenu").GetComponent<UIAuthScript>().enableLoginTab();
			}
			else
			{
				if ((w.text.Contains("-7")))
				{
					msgUI.text = "This code doesn't work with that Email";
				}
				else
				{
					if ((w.text.Contains("-5")))
					{
						msgUI.text = "This Email doesn't exist";
					}
					else
					{
						if ((w.text.Contains("-3")))
						{
							msgUI.text = "Password too short!";
						}
						else
						{
							msgUI.text = "Unknown error";
						}
					}
				}
			}
		}
		w.Dispose();
	}

	private IEnumerator CORegister ( )
	{
		var form = new WWWForm();
		form.AddField("db_hash", dbhash);
		form.AddField("auth_user", nick);
		form.AddField("auth_mail", mail);
		form.AddField("auth_pass", pass);
		form.AddField("auth_method", "method_register");
		var w = new WWW(URL_auth, form);
		yield return w;
		if ((w.error != null))
		{
			msgUI.text = w.error;
		}
		else
		{
			// The codes "0" through "-6" are tested in order, and each maps to one message.
			// Anything else is reported as unknown.
			if ((w.text.Contains("0")))
			{
				msgUI.text = "Registration Successful!";
			}
			else
			{
				if ((w.text.Contains("-1")))
				{
					msgUI.text = "User already exists";
				}
				else
				{
					if ((w.text.Contains("-2")))
					{
						msgUI.text = "Mail already exists";
					}
					else
					{
						if ((w.text.Contains("-3")))
						{
							msgUI.text = "Password too short";
						}
						else
						{
							if ((w.text.Contains("-4")))
							{
								msgUI.text = "Invalid HashCode";
							}
							else
							{
								if ((w.text.Contains("-5")))
								{
									msgUI.text = "DB error";
								}
								else
								{
									if ((w.text.Contains("-6")))
									{
										msgUI.text = "Username too short";
									}
									else
									{
										msgUI.text = "Unknown error";
									}
								}
							}
						}
					}
				}
			}
		}
		w.Dispose();
	}

	public void registerUser ( )
	{
		if ((nickUI.text.Equals(String.Empty) | passUI.text.Equals(String.Empty) | mailUI.text.Equals(String.Empty)))
		{
			msgUI.text = "Username, mail or Password can't be empty";
			// The short-password message replaces the empty-field message whenever the password
			// has fewer than 4 characters, including when it is empty.
			if ((passUI.text.Length < 4))
			{
				msgUI.text = "Password too short";
			}
		}
		else
		{
			// The password and the repeated password must match exactly before anything is stored
			// or sent.
			if (!passUI.text.Equals(rpassUI.text))
			{
				msgUI.text = "Passwords don't match!";
			}
			else
			{
				nick = nickUI.text;
				pass = passUI.text;
				mail = mailUI.text;
				StartCoroutine(CORegister());
			}
		}
	}

	public void generateCode ( )
	{
		if (mailUI.text.Equals(String.Empty))
		{
			msgUI.text = "Enter your Email address to send you a code.";
		}
		else
		{
			mail = mailUI.text;
			StartCoroutine(COGenerateCode());
		}
	}

	public void submitCode ( )
	{
		if ((mailUI.text.Equals(String.Empty) | codeUI.text.Equals(String.Empty)))
		{
			msgUI.text = "Enter your Email address and the received code.";
		}
		else
		{
			mail = mailUI.text;
			code = codeUI.text;
			StartCoroutine(COSubmitCode());
		}
	}

	public void changePassword ( )
	{
		if ((passUI.text.Equals(String.Empty) | mailUI.text.Equals(String.Empty)))
		{
			msgUI.text = "Mail or Password can't be empty";
			if ((passUI.text.Length < 4))
			{
				msgUI.text = "Password too short";
			}
		}
		else
		{
			if (!passUI.text.Equals(rpassUI.text))
			{
				msgUI.text = "Passwords don't match!";
			}
			else
			{
				mail = mailUI.text;
				// The code field is not validated here. It is expected to still hold the code
				// accepted earlier by submitCode.
				code = codeUI.text;
				pass = passUI.text;
				StartCoroutine(COChangePassword());
			}
		}
	}
}
