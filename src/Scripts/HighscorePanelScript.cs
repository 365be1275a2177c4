/*
 * Asks the GameManagerScript on the object named "GameManager" to load the highscore list, both at
 * Start and every time the panel is enabled.
 */
using UnityEngine;

[System.Serializable]
public class HighscorePanelScript : MonoBehaviour
{
	public HighscorePanelScript()
	{
	}
	
	public virtual void  OnEnable()
	{
		((GameManagerScript) GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript))).getHighscoreList();
	}
	
	public virtual void  Start()
	{
		((GameManagerScript) GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript))).getHighscoreList();
	}
}
