/*
 * Marks the exit portal on the minimap at Start and, every 30 seconds, asks the message system to
 * show the next-level message unless another message is showing. A player entering the trigger
 * plays the portal sound and tells the GameManager to continue to the next level. A player leaving
 * cancels the repeating reminder.
 */
using System;
using UnityEngine;

[Serializable]
public partial class NewLevelPortalScript : MonoBehaviour
{
    public AudioClip portal_audio;

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            AudioSource.PlayClipAtPoint(this.portal_audio, transform.position);
            this.nextLevel();
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals("Player"))
            this.CancelInvoke();
    }

    private void nextLevel()
    {
        ((GameManagerScript) UnityEngine.GameObject.Find("GameManager").GetComponent(typeof (GameManagerScript))).continueNextLevel();
    }
    private void showMsg()
    {
        // Skips a cycle instead of queueing when a message is already on screen.
        if (((MessageSystemScript) UnityEngine.GameObject.Find("MessageSystem").GetComponent(typeof (MessageSystemScript))).isShowingMessage())
            return;
        this.StartCoroutine(((MessageSystemScript) UnityEngine.GameObject.Find("MessageSystem").GetComponent(typeof (MessageSystemScript))).showNextLevelMessage());
    }

    public virtual void Start()
    {
        ((MiniMapScript) UnityEngine.GameObject.Find("MiniMap").transform.FindChild("Map").GetComponent(typeof (MiniMapScript))).renderExitPortalAt(transform.position);
        this.InvokeRepeating("showMsg", 0.0f, 30f);
    }

    public virtual void Main()
    {
    }
}
