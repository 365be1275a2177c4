using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;
[Serializable]
public class InventoryUIManager : MonoBehaviour
{
    public GameObject inventorypanel;
    public RectTransform primarycontent;
    public RectTransform secondarycontent;
    public RectTransform specialcontent;
    public RectTransform primaryselection;
    public RectTransform secondaryselection;
    public RectTransform specialselection;
    private UnityScript.Lang.Array primaryunlocked;
    private UnityScript.Lang.Array secondaryunlocked;
    private UnityScript.Lang.Array specialunlocked;
    private UnityScript.Lang.Array primaryselected;
    private UnityScript.Lang.Array secondaryselected;
    private int specialselected;
    public RectTransform inventorybutton;
    public Sprite iteratormask;
    public Sprite iteratorblankmask;
    private int primaryiterator;
    private int secondaryiterator;
    public RectTransform damagechartext;
    public RectTransform fireratechartext;
    public RectTransform energycostchartext;
    public RectTransform ammochartext;
    public RectTransform desctext;
    public InventoryUIManager()
    {
        primaryunlocked = new UnityScript.Lang.Array();
        secondaryunlocked = new UnityScript.Lang.Array();
        specialunlocked = new UnityScript.Lang.Array();
        primaryselected = new UnityScript.Lang.Array();
        secondaryselected = new UnityScript.Lang.Array();
    }
    private void initInventoryPanel()
    {
        InventoryUIManager self = this;
        self.getUnlockedWeapons();
        self.getSelectedWeapons();
        self.fillContents();
    }
    private void disposeInventoryPanel()
    {
        InventoryUIManager self = this;
        ((System.Collections.CollectionBase) primaryunlocked).Clear();
        ((System.Collections.CollectionBase) secondaryunlocked).Clear();
        ((System.Collections.CollectionBase) specialunlocked).Clear();
        ((System.Collections.CollectionBase) primaryselected).Clear();
        ((System.Collections.CollectionBase) secondaryselected).Clear();
        self.clearChildren(primarycontent);
        self.clearChildren(secondarycontent);
        self.clearChildren(specialcontent);
    }
    public virtual void toggleInventoryPanel()
    {
        InventoryUIManager self = this;
        inventorypanel.active = !inventorypanel.active;
        if (inventorypanel.active)
            self.initInventoryPanel();
        else
            self.disposeInventoryPanel();
    }
    public virtual void showInventoryPanel(bool b)
    {
        InventoryUIManager self = this;
        inventorypanel.active = b;
        if (inventorypanel.active)
            self.initInventoryPanel();
        else
            self.disposeInventoryPanel();
    }
    public virtual bool isShowingInventoryPanel()
    {
        return this.inventorypanel.active;
    }
    private void getUnlockedWeapons()
    {
        System.Int32 i = default(System.Int32);
        bool[] unlockedweapons = ((GameManagerScript) GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript))).getUnlockedWeapons() as bool[];
        i = 0;
        for (; i < unlockedweapons.Length; i++)
        {
            if (unlockedweapons[i])
            {
                if (((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getWeaponType(i) == 1)
                    this.primaryunlocked.Add(i);
                else if (((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getWeaponType(i) == 2)
                    this.secondaryunlocked.Add( i );
                else if (((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getWeaponType(i) == 3)
                    this.specialunlocked.Add( i );
            }
        }
    }
    public virtual void setCharacteristics(int id)
    {
        if ( id != -1 )
        {
            ((damagechartext as RectTransform).GetComponent(typeof(Text)) as Text).text = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getDamage(id).ToString();
            ((fireratechartext as RectTransform).GetComponent(typeof(Text)) as Text).text = Math.Round((double) ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getFirerateInv(id), 1).ToString();
            ((energycostchartext as RectTransform).GetComponent(typeof(Text)) as Text).text = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getEnergycost(id).ToString();
            ((ammochartext as RectTransform).GetComponent(typeof(Text)) as Text).text = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getAmmo(id).ToString();
        }
        else
        {
            ((damagechartext as RectTransform).GetComponent(typeof(Text)) as Text).text = "-";
            ((fireratechartext as RectTransform).GetComponent(typeof(Text)) as Text).text = "-";
            ((energycostchartext as RectTransform).GetComponent(typeof(Text)) as Text).text = "-";
            ((ammochartext as RectTransform).GetComponent(typeof(Text)) as Text).text = "-";
        }
    }
    public virtual void setDescription(int id)
    {
        if ( id != -1 )
            ((desctext as RectTransform).GetComponent(typeof(Text)) as Text).text = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getDescription(id).ToString();
        else
        {
            System.Int32 i = default(System.Int32);
            string descnodata = null;
            i = UnityEngine.Random.Range(0, 5);
            switch (i)
            {
                case 0:
                {
                    descnodata = "Choose your lethal selection!";
                    break;
                }

                case 1:
                {
                    descnodata = "Annihilate those dots with this weapons!";
                    break;
                }

                case 2:
                {
                    descnodata = "Use weapons to kill dots";
                    break;
                }

                case 3:
                {
                    descnodata = "Clean this world with weapons!";
                    break;
                }

                case 4:
                {
                    descnodata = "Bring peace with some guns!";
                    break;
                }
            }

            ((desctext as RectTransform).GetComponent(typeof(Text)) as Text).text = descnodata;
        }
    }
    public virtual void setSelection(int id)
    {
        InventoryUIManager self = this;
        System.Int32 type = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getWeaponType(id);
        if ( type == 1 )
        {
            this.primaryselected[this.primaryiterator] = id;
            this.primaryiterator++;
            this.primaryiterator %= 3;
        }
        else if ( type == 2 )
        {
            this.secondaryselected[this.secondaryiterator] = id;
            this.secondaryiterator++;
            this.secondaryiterator %= 3;
        }
        else if ( type == 3 )
            this.specialselected = id;
        self.fillSelectionContent();
    }
    private void getSelectedWeapons()
    {
        this.primaryselected = (UnityScript.Lang.Array) (System.Array) ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getPrimarySelection();
        this.secondaryselected = (UnityScript.Lang.Array) (System.Array) ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getSecondarySelection();
        this.specialselected = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getSpecialSelection();
    }
    private void fillUnlockedContent()
    {
        System.Int32 i = default(System.Int32);
        System.Int32 distance = ((-1)*200);
        RectTransform panelitem = null;
        i = 0;
        for (; i < primaryunlocked.length; i++)
        {
            panelitem = Instantiate(inventorybutton, new Vector3((System.Single) 0, (System.Single) 0, (System.Single) 0), Quaternion.identity) as RectTransform;
            ((panelitem as RectTransform).GetComponentInChildren(typeof(RawImage)) as RawImage).texture = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getTexture(RuntimeServices.UnboxInt32(primaryunlocked[i]));
            (panelitem as Transform).SetParent(primarycontent as Transform);
            (panelitem as UnityEngine.Object).name = primaryunlocked[i].ToString();
            (panelitem as Transform).localScale = new Vector3((System.Single) 1, (System.Single) 1, (System.Single) 1);
            System.Int32 tempintx = distance;
            Vector3 tempx = (panelitem as Transform).localPosition;
            System.Single tempfx;
            tempx.x = tempfx = tempintx;
            (panelitem as Transform).localPosition = tempx;
            System.Int32 tempinty = 0;
            Vector3 tempy = (panelitem as Transform).localPosition;
            System.Single tempfy;
            tempy.y = tempfy = tempinty;
            (panelitem as Transform).localPosition = tempy;
            distance += 50;
        }
        distance = ((-1)*200);
        i = 0;
        for (; i < secondaryunlocked.length; i++)
        {
            panelitem = Instantiate(inventorybutton, new Vector3((System.Single) 0, (System.Single) 0, (System.Single) 0), Quaternion.identity) as RectTransform;
            ((panelitem as RectTransform).GetComponentInChildren(typeof(RawImage)) as RawImage).texture = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getTexture(RuntimeServices.UnboxInt32(secondaryunlocked[i]));
            (panelitem as Transform).SetParent(secondarycontent as Transform);
            (panelitem as UnityEngine.Object).name = secondaryunlocked[i].ToString();
            (panelitem as Transform).localScale = new Vector3((System.Single) 1, (System.Single) 1, (System.Single) 1);
            System.Int32 tempintx = distance;
            Vector3 tempx = (panelitem as Transform).localPosition;
            System.Single tempfx;
            tempx.x = tempfx = tempintx;
            (panelitem as Transform).localPosition = tempx;
            System.Int32 tempinty = 0;
            Vector3 tempy = (panelitem as Transform).localPosition;
            System.Single tempfy;
            tempy.y = tempfy = tempinty;
            (panelitem as Transform).localPosition = tempy;
            distance += 50;
        }
        distance = ((-1)*200);
        i = 0;
        for (; i < specialunlocked.length; i++)
        {
            panelitem = Instantiate(inventorybutton, new Vector3((System.Single) 0, (System.Single) 0, (System.Single) 0), Quaternion.identity) as RectTransform;
            ((panelitem as RectTransform).GetComponentInChildren(typeof(RawImage)) as RawImage).texture = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getTexture(RuntimeServices.UnboxInt32(specialunlocked[i]));
            (panelitem as Transform).SetParent((specialcontent as Transform));
            (panelitem as UnityEngine.Object).name = specialunlocked[i].ToString();
            (panelitem as Transform).localScale = new Vector3((System.Single) 1, (System.Single) 1, (System.Single) 1);
            System.Int32 tempintx = distance;
            Vector3 tempx = (panelitem as Transform).localPosition;
            System.Single tempfx;
            tempx.x = tempfx = tempintx;
            (panelitem as Transform).localPosition = tempx;
            System.Int32 tempinty = 0;
            Vector3 tempy = (panelitem as Transform).localPosition;
            System.Single tempfy;
            tempy.y = tempfy = tempinty;
            (panelitem as Transform).localPosition = tempy;
            distance += 50;
        }
    }
    private void fillSelectionContent()
    {
        System.Int32 i = default(System.Int32);
        i = 0;
        for (; i < 3; i++)
        {
            (((primaryselection as Transform).GetChild(i) as RectTransform).GetComponent(typeof(RawImage)) as RawImage).texture = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getTexture(RuntimeServices.UnboxInt32(primaryselected[i]));
            (((primaryselection as Transform).GetChild(i) as RectTransform) as UnityEngine.Object).name = primaryselected[i].ToString();
            if ( this.primaryiterator == i )
                (((primaryselection as Transform).GetChild(i) as RectTransform).GetComponentInChildren(typeof(Image)) as Image).sprite = iteratormask;
            else
                (((primaryselection as Transform).GetChild(i) as RectTransform).GetComponentInChildren(typeof(Image)) as Image).sprite = iteratorblankmask;
        }

        i = 0;
        for (; i < 3; i++)
        {
            (((secondaryselection as Transform).GetChild(i) as RectTransform).GetComponent(typeof(RawImage)) as RawImage).texture = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getTexture(RuntimeServices.UnboxInt32(secondaryselected[i]));
            (((secondaryselection as Transform).GetChild(i) as RectTransform) as UnityEngine.Object).name = secondaryselected[i].ToString();
            if ( this.secondaryiterator == i )
                (((secondaryselection as Transform).GetChild(i) as RectTransform).GetComponentInChildren(typeof(Image)) as Image).sprite = iteratormask;
            else
                (((secondaryselection as Transform).GetChild(i) as RectTransform).GetComponentInChildren(typeof(Image)) as Image).sprite = iteratorblankmask;
        }

        (((specialselection as Transform).GetChild(0) as RectTransform).GetComponent(typeof(RawImage)) as RawImage).texture = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getTexture(this.specialselected);
        (((specialselection as Transform).GetChild(0) as RectTransform) as UnityEngine.Object).name = specialselected.ToString();
    }
    private void fillContents()
    {
        InventoryUIManager self = this;
        self.fillUnlockedContent();
        self.fillSelectionContent();
    }
    private void clearChildren (RectTransform r)
    {
        System.Int32 i = default(System.Int32);
        System.Int32 size = default(System.Int32);
        size = ((Transform) r).GetChildCount();
        i = 0;
        for (; i < size; i++)
            UnityEngine.Object.Destroy(((r as Transform).GetChild(i) as Component).gameObject);
    }
    public virtual void saveSelection()
    {
        System.Int32[] x = (int[]) this.primaryselected.ToBuiltin(typeof(System.Int32));
        ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).setPrimarySelection(x);
        x = (int[]) this.secondaryselected.ToBuiltin(typeof(System.Int32));
        ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).setSecondarySelection(x);
        ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).setSpecialSelection(this.specialselected);
        ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).setWeaponsLock(false);
        this.showInventoryPanel(false);
    }
    public virtual void closePanel()
    {
        this.gameObject.active = false;
    }
    public virtual void Start()
    {
    }
    public virtual void Update()
    {
    }
}
