/*
 * Runs the weapon inventory panel: showing it builds the screen and hiding it tears it down.
 * Building reads which weapon IDs are unlocked from the GameManager's bool array and the current
 * loadout from the Player's WeaponControllerScript. It sorts the unlocked IDs into primary,
 * secondary and special rows of buttons and draws the selection slots. setSelection writes a
 * picked ID into a rotating slot among three primary or three secondary slots, or into the single
 * special slot, then redraws. saveSelection pushes the loadout back to the controller, releases
 * the weapons lock and hides the panel, which clears the lists and destroys the generated buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;
[Serializable]
public class InventoryUIManager : MonoBehaviour
{
    /// <summary>
    /// The active flag of this object is the only shown/hidden state; toggle, show and isShowing
    /// all read or write it.
    /// </summary>
    public GameObject inventorypanel;
    /// <summary>
    /// Parents for the instantiated unlocked-weapon buttons; clearChildren empties these three on
    /// hide.
    /// </summary>
    public RectTransform primarycontent;
    public RectTransform secondarycontent;
    public RectTransform specialcontent;
    /// <summary>
    /// fillSelectionContent reads children 0 to 2 of the primary and secondary containers and child
    /// 0 of the special one, each with a RawImage and a child Image.
    /// </summary>
    public RectTransform primaryselection;
    public RectTransform secondaryselection;
    public RectTransform specialselection;
    /// <summary>
    /// Weapon IDs stored as boxed ints, so reads go through RuntimeServices.UnboxInt32.
    /// </summary>
    private UnityScript.Lang.Array primaryunlocked;
    private UnityScript.Lang.Array secondaryunlocked;
    private UnityScript.Lang.Array specialunlocked;
    private UnityScript.Lang.Array primaryselected;
    private UnityScript.Lang.Array secondaryselected;
    private int specialselected;
    public RectTransform inventorybutton;
    /// <summary>
    /// Sprite marking the slot the next pick will overwrite; the blank mask goes on the other
    /// slots.
    /// </summary>
    public Sprite iteratormask;
    public Sprite iteratorblankmask;
    /// <summary>
    /// Slot index 0 to 2 that setSelection writes next; it is not reset on show or hide, so the
    /// rotation carries over between openings.
    /// </summary>
    private int primaryiterator;
    private int secondaryiterator;
    public RectTransform damagechartext;
    public RectTransform fireratechartext;
    public RectTransform energycostchartext;
    public RectTransform ammochartext;
    public RectTransform desctext;
    /// <summary>
    /// Lists exist from construction so a hide before any show can still call Clear on them.
    /// </summary>
    public InventoryUIManager()
    {
        primaryunlocked = new UnityScript.Lang.Array();
        secondaryunlocked = new UnityScript.Lang.Array();
        specialunlocked = new UnityScript.Lang.Array();
        primaryselected = new UnityScript.Lang.Array();
        secondaryselected = new UnityScript.Lang.Array();
    }
    /// <summary>
    /// Both reads must come before fillContents, which draws from the unlocked and selected lists.
    /// </summary>
    private void initInventoryPanel()
    {
        getUnlockedWeapons();
        getSelectedWeapons();
        fillContents();
    }
    /// <summary>
    /// Clearing matters because getUnlockedWeapons only appends, so the next show would otherwise
    /// add the IDs again.
    /// </summary>
    private void disposeInventoryPanel()
    {
        primaryunlocked.Clear();
        secondaryunlocked.Clear();
        specialunlocked.Clear();
        primaryselected.Clear();
        secondaryselected.Clear();
        clearChildren(primarycontent);
        clearChildren(secondarycontent);
        clearChildren(specialcontent);
    }
    public virtual void toggleInventoryPanel()
    {
        // The branch below reads the flag after flipping it, so a panel that has just been made
        // visible gets built.
        inventorypanel.active = !inventorypanel.active;
        if (inventorypanel.active)
            initInventoryPanel();
        else
            disposeInventoryPanel();
    }
    public virtual void showInventoryPanel(bool b)
    {
        // Visibility is set straight from b, then the matching build or teardown runs.
        inventorypanel.active = b;
        if (inventorypanel.active)
            initInventoryPanel();
        else
            disposeInventoryPanel();
    }
    public virtual bool isShowingInventoryPanel()
    {
        return this.inventorypanel.active;
    }
    private void getUnlockedWeapons()
    {
        int i = default(int);
        // Each index of the array is a weapon ID and its bool says unlocked; the controller's
        // weapon type routes it: 1 primary, 2 secondary, 3 special, any other type skipped.
        // Example: [true,false,true] with IDs 0 and 2 typed 1 and 3 gives primary {0} and special
        // {2}.
        bool[] unlockedweapons = ((GameManagerScript) GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript))).getUnlockedWeapons();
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
        // -1 means no weapon, and then every stat shows a dash.
        if ( id != -1 )
        {
            ((Text) damagechartext.GetComponent(typeof(Text))).text = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getDamage(id).ToString();
            ((Text) fireratechartext.GetComponent(typeof(Text))).text = Math.Round(((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getFirerateInv(id), 1).ToString();
            ((Text) energycostchartext.GetComponent(typeof(Text))).text = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getEnergycost(id).ToString();
            ((Text) ammochartext.GetComponent(typeof(Text))).text = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getAmmo(id).ToString();
        }
        else
        {
            ((Text) damagechartext.GetComponent(typeof(Text))).text = "-";
            ((Text) fireratechartext.GetComponent(typeof(Text))).text = "-";
            ((Text) energycostchartext.GetComponent(typeof(Text))).text = "-";
            ((Text) ammochartext.GetComponent(typeof(Text))).text = "-";
        }
    }
    /// <summary>
    /// A real ID shows the controller's description; -1 shows one of five filler lines.
    /// </summary>
    public virtual void setDescription(int id)
    {
        if ( id != -1 )
            ((Text) desctext.GetComponent(typeof(Text))).text = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getDescription(id).ToString();
        else
        {
            int i = default(int);
            string descnodata = null;
            // Unity's int Range excludes the maximum, so i is 0 to 4 and every case below is
            // reachable.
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

            ((Text) desctext.GetComponent(typeof(Text))).text = descnodata;
        }
    }
    public virtual void setSelection(int id)
    {
        // Picks for types 1 and 2 go into the slot at their iterator, which then advances mod 3,
        // so a fourth pick overwrites the first. Example: iterator 2, pick goes to slot 2,
        // iterator becomes 3 % 3 = 0. Type 3 replaces the single special ID; other types only
        // redraw.
        int type = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getWeaponType(id);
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
        fillSelectionContent();
    }
    private void getSelectedWeapons()
    {
        // The controller's arrays replace the lists made in the constructor.
        this.primaryselected = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getPrimarySelection();
        this.secondaryselected = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getSecondarySelection();
        this.specialselected = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getSpecialSelection();
    }
    /// <summary>
    /// Lays each category out as a row from x = -200 in steps of 50, restarting the offset for
    /// every row. Example: the third primary button sits at x = -100.
    /// </summary>
    private void fillUnlockedContent()
    {
        int i = default(int);
        int distance = -200;
        RectTransform panelitem = null;
        i = 0;
        for (; i < primaryunlocked.length; i++)
        {
            panelitem = Instantiate(inventorybutton, Vector3.zero, Quaternion.identity) as RectTransform;
            ((RawImage) panelitem.GetComponentInChildren(typeof(RawImage))).texture = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getTexture(RuntimeServices.UnboxInt32(primaryunlocked[i]));
            // SetParent keeps the world transform by default, so scale and local position are set
            // after it to place the button relative to its row.
            panelitem.SetParent(primarycontent);
            // The button's name carries its weapon ID as text.
            panelitem.name = primaryunlocked[i].ToString();
            panelitem.localScale = Vector3.one;
            Vector3 pos = panelitem.localPosition;
            pos.x = distance;
            pos.y = 0;
            panelitem.localPosition = pos;
            distance += 50;
        }
        distance = -200;
        i = 0;
        for (; i < secondaryunlocked.length; i++)
        {
            panelitem = Instantiate(inventorybutton, Vector3.zero, Quaternion.identity) as RectTransform;
            ((RawImage) panelitem.GetComponentInChildren(typeof(RawImage))).texture = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getTexture(RuntimeServices.UnboxInt32(secondaryunlocked[i]));
            panelitem.SetParent(secondarycontent);
            panelitem.name = secondaryunlocked[i].ToString();
            panelitem.localScale = Vector3.one;
            Vector3 pos = panelitem.localPosition;
            pos.x = distance;
            pos.y = 0;
            panelitem.localPosition = pos;
            distance += 50;
        }
        distance = -200;
        i = 0;
        for (; i < specialunlocked.length; i++)
        {
            panelitem = Instantiate(inventorybutton, Vector3.zero, Quaternion.identity) as RectTransform;
            ((RawImage) panelitem.GetComponentInChildren(typeof(RawImage))).texture = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getTexture(RuntimeServices.UnboxInt32(specialunlocked[i]));
            panelitem.SetParent(specialcontent);
            panelitem.name = specialunlocked[i].ToString();
            panelitem.localScale = Vector3.one;
            Vector3 pos = panelitem.localPosition;
            pos.x = distance;
            pos.y = 0;
            panelitem.localPosition = pos;
            distance += 50;
        }
    }
    /// <summary>
    /// Draws the three primary and three secondary slots and the special slot from the selected
    /// lists. The highlight goes on the slot whose index equals the iterator, showing where the
    /// next pick lands.
    /// </summary>
    private void fillSelectionContent()
    {
        int i = default(int);
        i = 0;
        for (; i < 3; i++)
        {
            ((RawImage) primaryselection.GetChild(i).GetComponent(typeof(RawImage))).texture = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getTexture(RuntimeServices.UnboxInt32(primaryselected[i]));
            primaryselection.GetChild(i).name = primaryselected[i].ToString();
            if ( this.primaryiterator == i )
                ((Image) primaryselection.GetChild(i).GetComponentInChildren(typeof(Image))).sprite = iteratormask;
            else
                ((Image) primaryselection.GetChild(i).GetComponentInChildren(typeof(Image))).sprite = iteratorblankmask;
        }

        i = 0;
        for (; i < 3; i++)
        {
            ((RawImage) secondaryselection.GetChild(i).GetComponent(typeof(RawImage))).texture = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getTexture(RuntimeServices.UnboxInt32(secondaryselected[i]));
            secondaryselection.GetChild(i).name = secondaryselected[i].ToString();
            if ( this.secondaryiterator == i )
                ((Image) secondaryselection.GetChild(i).GetComponentInChildren(typeof(Image))).sprite = iteratormask;
            else
                ((Image) secondaryselection.GetChild(i).GetComponentInChildren(typeof(Image))).sprite = iteratorblankmask;
        }

        ((RawImage) specialselection.GetChild(0).GetComponent(typeof(RawImage))).texture = ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).getTexture(this.specialselected);
        // Each slot's name carries the ID it shows, like the unlocked buttons.
        specialselection.GetChild(0).name = specialselected.ToString();
    }
    private void fillContents()
    {
        // Buttons are built before the slots are drawn.
        fillUnlockedContent();
        fillSelectionContent();
    }
    /// <summary>
    /// Destroy is deferred to the end of the frame, so the children keep their indices during the
    /// loop and GetChild(i) reaches each of the size children counted first.
    /// </summary>
    private void clearChildren (RectTransform r)
    {
        int i = default(int);
        int size = default(int);
        size = r.GetChildCount();
        i = 0;
        for (; i < size; i++)
            UnityEngine.Object.Destroy(r.GetChild(i).gameObject);
    }
    public virtual void saveSelection()
    {
        // ToBuiltin turns the boxed list into the int[] the controller's setters take.
        int[] x = (int[]) this.primaryselected.ToBuiltin(typeof(int));
        ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).setPrimarySelection(x);
        x = (int[]) this.secondaryselected.ToBuiltin(typeof(int));
        ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).setSecondarySelection(x);
        ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).setSpecialSelection(this.specialselected);
        ((WeaponControllerScript) GameObject.Find("Player").GetComponent(typeof(WeaponControllerScript))).setWeaponsLock(false);
        // Hiding runs disposeInventoryPanel, so the saved lists are cleared only after the
        // controller has them.
        this.showInventoryPanel(false);
    }
    public virtual void closePanel()
    {
        // Deactivates the object this script sits on, not inventorypanel.
        this.gameObject.active = false;
    }
    public virtual void Start()
    {
    }
    public virtual void Update()
    {
    }
}
