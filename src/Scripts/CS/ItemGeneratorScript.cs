/*
 * Spawns one item at this object's position once the GameManager reports the unlocked-weapon flags
 * loaded, polling every 0.1 s until then. It picks weapon or other with even odds. A weapon roll
 * makes an ammo crystal tagged with an unlocked ID from weaponIDs, while the other roll makes a
 * random prefab from otheritems. The item is parented to this object's parent.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
[Serializable]
public class ItemGeneratorScript : MonoBehaviour
{
    /// <summary>
    /// Type codes matched against the roll in generateItem.
    /// </summary>
    [NonSerialized]
    private static int TYPEWEAPON = 1;
    [NonSerialized]
    private static int TYPEOTHER = 2;
    /// <summary>
    /// Entries index the unlocked bool array, so each must be a valid weapon ID.
    /// </summary>
    public int[] weaponIDs;
    public Transform ammocrystal;
    public Transform[] otheritems;
    public virtual IEnumerator Start()
    {
        while (!(((GameManagerScript) GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript))).isUnlockedWeaponsLoaded()))
            yield return new WaitForSeconds(0.1f);
        bool[] uweapons = ((GameManagerScript) GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript))).getUnlockedWeapons();
        this.generateItem(uweapons);
    }
    private void generateItem(bool[] uweapons)
    {
        Transform item = null;
        int n = default(int);
        // The int Range excludes 3, so n is 1 or 2.
        n = UnityEngine.Random.Range(1, 3);
        if ( n == ItemGeneratorScript.TYPEWEAPON )
        {
            n = UnityEngine.Random.Range( 0, weaponIDs.Length );
            // A locked weapon makes the method call itself, which rolls weapon-or-other again.
            if ( uweapons[weaponIDs[n]] )
            {
                // The crystal prefab's own local y is added as a height offset above the spawner.
                item = (Transform) UnityEngine.Object.Instantiate(ammocrystal, this.transform.position + new Vector3(0, ammocrystal.localPosition.y, 0), ammocrystal.rotation);
                ((CrystalAmmoScript) item.GetComponent(typeof(CrystalAmmoScript))).setCrystalID(weaponIDs[n]);
                item.SetParent(this.transform.parent);
            }
            else
                this.generateItem( uweapons );
        }
        else if ( n == ItemGeneratorScript.TYPEOTHER )
        {
            n = UnityEngine.Random.Range( 0, this.otheritems.Length );
            item = (Transform) UnityEngine.Object.Instantiate(this.otheritems[n], this.transform.position + new Vector3(0, this.otheritems[n].localPosition.y, 0), this.otheritems[n].rotation);
            item.SetParent(this.transform.parent);
        }
    }
}
