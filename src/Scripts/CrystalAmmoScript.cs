/*
 * Ammo pickup that spins in place. When the Player touches it, it plays a sound, adds a random
 * amount of the ammo type matching CRYSTAL_ID through the player's WeaponControllerScript, and
 * destroys itself.
 */
using UnityEngine;
[System.Serializable]
public class CrystalAmmoScript : MonoBehaviour {
	public int CRYSTAL_ID;
	public AudioClip takecrystalclip;
	public Material [] materials;
		
	void OnTriggerEnter (Collider other) {
        if (other.gameObject.tag.Equals("Player")) {
            AudioSource.PlayClipAtPoint(takecrystalclip,transform.position,0.5f);
            // Integer Random.Range excludes the upper bound, so the IDs give: 5 three to six, 6
            // one or two, 7 one, 8 five to fifteen, 9 two to six, and 10 one to three. Any other
            // ID plays the sound but leaves the crystal in place.
            switch (CRYSTAL_ID) {
                case 5:
                    ((WeaponControllerScript)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(5,Random.Range(3,7));
                    Destroy(gameObject);
                    break;
                case 6:
                    ((WeaponControllerScript)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(6,Random.Range(1,3));    
                    Destroy(gameObject);
                    break;
                case 7:
                    ((WeaponControllerScript)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(7,1);
                    Destroy(gameObject);
                    break;
                case 8:
                    ((WeaponControllerScript)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(8,Random.Range(5,16));
                    Destroy(gameObject);
                    break;
                case 9:
                    ((WeaponControllerScript)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(9,Random.Range(2,7));
                    Destroy(gameObject);
                    break;
                case 10:
                    ((WeaponControllerScript)other.GetComponent(typeof(WeaponControllerScript))).addAmmo(10,Random.Range(1,4));
                    Destroy(gameObject);
                    break;
                default:
                    break;
            }
        }
	}
	
	/// <summary>
	/// materials is indexed by the ID itself, so it needs at least id + 1 entries.
	/// </summary>
	public void setCrystalID (int id) {
		CRYSTAL_ID = id;
		((MeshRenderer)transform.GetChild(0).GetComponent(typeof(MeshRenderer))).material = materials[id];
	}
	
	void Update () {
		// The child's world rotation is reset each frame before the root turns 45 degrees per
		// second around Y.
		transform.GetChild(0).rotation = Quaternion.Euler(90,90,0);
		transform.Rotate(new Vector3(0, 45 * Time.deltaTime,0));
	}
}
