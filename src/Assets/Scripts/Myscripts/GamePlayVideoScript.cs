using UnityEngine;

[System.Serializable]
public class GamePlayVideoScript : MonoBehaviour
{
	/// <summary>
	/// Start and Update are empty, so this component does no work.
	/// </summary>
	public GamePlayVideoScript ( ) { }

	// Use this for initialization
	public void Start ( )
	{
	
	}
	
	// Update is called once per frame
	public void Update ( )
	{
	
	}
}
