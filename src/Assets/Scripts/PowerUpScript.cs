/*
 * Runs a power-up pickup that switches between enabled and disabled every EnabledTime seconds
 * through Invoke("TogglePowerUp"). Start enables it after a random delay. When the player enters
 * the trigger and does not already have this power-up, PowerUp cancels the pending toggle and
 * disables the pickup, which starts a fresh cycle. It then places a circle timer on the UI and
 * sends the player the message for this PowerUpId. While disabled, the pickup shows a countdown to
 * its next enable.
 */
using UnityEngine;
using System;

[Serializable]
public class PowerUpScript : MonoBehaviour {

    /// <summary>
    /// Ids 1 to 7 choose the power-up, and any other id does nothing in OnTriggerEnter or PowerUp.
    /// </summary>
    public int PowerUpId;

    public RectTransform circletimer;
    private GameObject _circletimerPosition;

    public float PowerUpDuration;

    public float EnabledTime;

    public bool isEnabled = false;

    public Transform Quad_ON;
    public Transform Quad_OFF;

    public ParticleSystem[] PSs;

    public TextMesh timeText;

    private float tparam = 0;

    private Transform _ui;

    public Animator anim;

	/// <summary>
	/// Needs an object with the given name in the scene and _ui to be set by Start; the timer is
	/// placed at that object's x and y but keeps its own z.
	/// </summary>
	private void placeCircleTimer(string pos) {

        RectTransform clone = null;

        _circletimerPosition = GameObject.Find(pos);

        clone = Instantiate(circletimer, Vector3.zero, Quaternion.identity) as RectTransform;

        ((CircleTimerScript)clone.GetComponent(typeof(CircleTimerScript))).setDuration(PowerUpDuration);

        clone.transform.SetParent(_ui);

        clone.transform.position = new Vector3(_circletimerPosition.transform.position.x, _circletimerPosition.transform.position.y, clone.transform.position.z);

    }

    private void PowerUp(GameObject player) {
        // Removes the toggle scheduled by EnablePowerUp, which would otherwise fire while the
        // pickup is disabled and enable it early.
        CancelInvoke();
        DisablePowerUp();

        switch (PowerUpId)
        {
            case 1:

                placeCircleTimer("PowerUpInmortalPosition");

                // DontRequireReceiver keeps the message from raising an error when the player has
                // no such method.
                player.SendMessage("PowerUpInmortal", PowerUpDuration, SendMessageOptions.DontRequireReceiver);
                break;

            case 2:

                placeCircleTimer("PowerUpNoEnergyPosition");

                player.SendMessage("PowerUpEnergy", PowerUpDuration, SendMessageOptions.DontRequireReceiver);
                // This power-up also gives 20 energy at once through a separate message.
                player.SendMessage("addEnergy", 20, SendMessageOptions.DontRequireReceiver);
                break;
            case 3:

                placeCircleTimer("PowerUpFireModePosition");

                player.SendMessage("PowerUpFireMode", PowerUpDuration, SendMessageOptions.DontRequireReceiver);
                break;

            case 4:
                placeCircleTimer("PowerUpBasicMachineGunPosition");

                player.SendMessage("PowerUpBasicMachineGun", PowerUpDuration, SendMessageOptions.DontRequireReceiver);
                break;

            case 5:

                placeCircleTimer("PowerUpInvisiblePosition");

                player.SendMessage("PowerUpInvisible", PowerUpDuration, SendMessageOptions.DontRequireReceiver);
                break;

            case 6:
               
                placeCircleTimer("PowerUpArmyPosition");

                player.SendMessage("PowerUpArmy", PowerUpDuration, SendMessageOptions.DontRequireReceiver);
                break;

            case 7:

                placeCircleTimer("PowerUpNoResistancePosition");

                player.SendMessage("PowerUpNoResistance", PowerUpDuration, SendMessageOptions.DontRequireReceiver);
                break;
        }
    }


    private void DisablePowerUp() {

        foreach (ParticleSystem ps in PSs)
            ps.Stop();

        anim.Play("DisablePowerUp");

        isEnabled = false;
        ((BoxCollider)this.GetComponent(typeof(BoxCollider))).enabled = false;

        Quaternion rot = transform.localRotation;
        Vector3 here = rot.eulerAngles;
        // A z angle of 180 marks the disabled pose, and EnablePowerUp sets it back to 0.
        here.z = 180;
        rot.eulerAngles = here;
        transform.localRotation = rot;

        Quad_OFF.gameObject.active = true;
        Quad_ON.gameObject.active = false;

        // Restarts the countdown text at EnabledTime, matching the delay of the Invoke below.
        tparam = EnabledTime;
        Invoke("TogglePowerUp", EnabledTime);

    }

    private void EnablePowerUp() {

        foreach (ParticleSystem ps in PSs)
            ps.Play();

        anim.Play("EnablePowerUp");

        isEnabled = true;

        ((BoxCollider)this.GetComponent(typeof(BoxCollider))).enabled = true;

        Quaternion rot = transform.localRotation;
        Vector3 here = rot.eulerAngles;
        here.z = 0;
        rot.eulerAngles = here;
        transform.localRotation = rot;

        Quad_OFF.gameObject.active = false;
        Quad_ON.gameObject.active = true;

        // The enabled phase also lasts EnabledTime, so both phases are the same length.
        Invoke("TogglePowerUp", EnabledTime);
    }

    private void TogglePowerUp() {
        if (isEnabled)
            DisablePowerUp();
        else
            EnablePowerUp();

    }

    public virtual void OnTriggerEnter(Collider other) {
        if (other.tag.Equals("Player")) {

            // Each case checks the flag for its own power-up, so one that is still active is not
            // granted again; the Player must carry a PlayerPowerUpStatsScript.
            switch (PowerUpId) {
                case 1:
                    if (!((PlayerPowerUpStatsScript)other.GetComponent(typeof(PlayerPowerUpStatsScript))).isInmortal)
                        PowerUp(other.gameObject);
                    break;
                case 2:
                    if (!((PlayerPowerUpStatsScript)other.GetComponent(typeof(PlayerPowerUpStatsScript))).isNoEnergy)
                        PowerUp(other.gameObject);
                    break;
                case 3:
                    if (!((PlayerPowerUpStatsScript)other.GetComponent(typeof(PlayerPowerUpStatsScript))).isFireMode)
                        PowerUp(other.gameObject);
                    break;
                case 4:
                    if (!((PlayerPowerUpStatsScript)other.GetComponent(typeof(PlayerPowerUpStatsScript))).isBasicMachineGun)
                        PowerUp(other.gameObject);
                    break;
                case 5:
                    if (!((PlayerPowerUpStatsScript)other.GetComponent(typeof(PlayerPowerUpStatsScript))).isInvisible)
                        PowerUp(other.gameObject);
                    break;
                case 6:
                    if (!((PlayerPowerUpStatsScript)other.GetComponent(typeof(PlayerPowerUpStatsScript))).isArmy)
                        PowerUp(other.gameObject);
                    break;
                case 7:
                    if(!((PlayerPowerUpStatsScript)other.GetComponent(typeof(PlayerPowerUpStatsScript))).isNoResistance)
                        PowerUp(other.gameObject);
                    break;

                        
            }
        }
    }

    // Use this for initialization
    public virtual void Start() {

        tparam = EnabledTime;

        _ui = GameObject.Find("UserInterface").transform;

        anim = (Animator) GetComponent(typeof(Animator));

        // The first enable comes after 0 to EnabledTime/2 seconds, which spreads pickups apart.
        // isEnabled is false until then, so Update already shows the countdown.
        Invoke("EnablePowerUp", UnityEngine.Random.Range(0, EnabledTime / 2));

    }

    // Update is called once per frame
    public virtual void Update() {

        if (!isEnabled) {

            tparam -= Time.deltaTime;
            
            // Mathf.RoundToInt rounds to the nearest whole number, so 4.6 seconds shows "5", and
            // an exact half goes to the even number.
            timeText.text = Mathf.RoundToInt(tparam).ToString();

        }
    }
}
