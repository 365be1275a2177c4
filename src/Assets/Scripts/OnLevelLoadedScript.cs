/*
 * After a level loads, waits 1.2 seconds and then moves this object to the respawn position from
 * the GameManagerScript on the object named "GameManager". On level index 7 it also places four
 * barriers around the object's new position.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class OnLevelLoadedScript : MonoBehaviour {

    public Transform playerbarrier;

    public virtual IEnumerator OnLevelWasLoaded(int level) {

        // Unity can run this message as a coroutine because it returns IEnumerator, which allows
        // the delay.
        yield return new WaitForSeconds(1.2f);

        warpToRespawn();

		// The barriers are placed after the warp, so they surround the respawn point.
		if(level == 7)
        generateBarriers();


    }

    public virtual void warpToRespawn() {
        
        transform.position = ((GameManagerScript) GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript))).getRespawnPosition();
    }

    public virtual void generateBarriers() {

        // The barriers sit one unit away on +x, -x, +z and -z, each with a different y rotation.
        Instantiate(playerbarrier, this.transform.position + Vector3.right, Quaternion.Euler(0, -90, 0));
        Instantiate(playerbarrier, this.transform.position - Vector3.right, Quaternion.Euler(0, 90, 0));
        Instantiate(playerbarrier, this.transform.position + Vector3.forward, Quaternion.Euler(0, 180, 0));
        Instantiate(playerbarrier, this.transform.position - Vector3.forward, Quaternion.Euler(0, 0, 0));

    }
}
