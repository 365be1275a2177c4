using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
[Serializable]
public class ItemGeneratorScript : MonoBehaviour
{
    [NonSerialized]
    private static int TYPEWEAPON = 1;
    [NonSerialized]
    private static int TYPEOTHER = 2;
    public int[] weaponIDs;
    public Transform ammocrystal;
    public Transform[] otheritems;
    public virtual IEnumerator Start()
    {
        while (!(((GameManagerScript) (GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript)))).isUnlockedWeaponsLoaded()))
            yield return new WaitForSeconds((System.Single) 0.1f);
        bool[] uweapons = (bool[]) new bool[((GameManagerScript) (GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript)))).getUnlockedWeaponsLength()] as bool[];
        uweapons = ((GameManagerScript) (GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript)))).getUnlockedWeapons();
        this.generateItem(uweapons);
    }
    private void generateItem(bool[] uweapons)
    {
        ItemGeneratorScript self = this;
        Transform item = null;
        System.Int32 n = default(System.Int32);
        n = UnityEngine.Random.Range(1, 3);
        if ( n == ItemGeneratorScript.TYPEWEAPON )
        {
            n = UnityEngine.Random.Range( 0, weaponIDs.Length );
            if ( uweapons[weaponIDs[n]] )
            {
                item = (Transform) UnityEngine.Object.Instantiate(ammocrystal, ((Component)this.transform).transform.position + new Vector3(0, ammocrystal.localPosition.y, (System.Single) 0), ammocrystal.rotation) as Transform;
                ((CrystalAmmoScript) (item as Transform).GetComponent(typeof(CrystalAmmoScript))).setCrystalID(weaponIDs[n]);
                (item as Transform).transform.SetParent(((Component)this.transform).transform.parent);
            }
            else
                self.generateItem( uweapons );
        }
        else if ( n == ItemGeneratorScript.TYPEOTHER )
        {
            n = UnityEngine.Random.Range( 0, this.otheritems.Length );
            item = (Transform) UnityEngine.Object.Instantiate(this.otheritems[n], ((Component)this.transform).transform.position + new Vector3(0, this.otheritems[n].localPosition.y, (System.Single) 0), this.otheritems[n].rotation) as Transform;
            (item as Transform).transform.SetParent(((Component)this.transform).transform.parent);
        }
    }
}
