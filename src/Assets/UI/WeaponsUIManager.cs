/*
 * Drives a weapon shop panel. On enable it starts a web request for unlock costs and sorts every
 * weapon index from the Player's WeaponControllerScript into three lists by type. It then spawns
 * one button per weapon in the matching content area and tints unlocked ones green. On disable the
 * lists are emptied and the buttons destroyed, so each enable rebuilds the panel from scratch.
 * setSelection, setCharacteristics and setDescription fill the detail area for a chosen index, and
 * buyWeaponUnlock posts a purchase for the selected index and then records the unlock in
 * GameManagerScript.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

public class WeaponsUIManager : MonoBehaviour
{
    public RectTransform inventorybutton;
    public Button buybutton;

    public RectTransform primarycontent;
    public RectTransform secondarycontent;
    public RectTransform specialcontent;

    /// <summary>
    /// These lists hold weapon indices grouped by type 1, 2 and 3, and they include every index of
    /// that type, locked or not. Lock state is checked separately against GameManagerScript's
    /// array.
    /// </summary>
    private Array primaryunlocked = new Array();
    private Array secondaryunlocked = new Array();
    private Array specialunlocked = new Array();

    /// <summary>
    /// A value of -1 means nothing is selected, and CObuyWeaponUnlock refuses to buy in that case.
    /// OnEnable resets it on each enable.
    /// </summary>
    private int selectedweaponindex = -1;

    /// <summary>
    /// Unlock prices are appended in the order the server sends them, and setSelection reads
    /// position i as the cost of weapon i.
    /// </summary>
    public Array weaponscost = new Array();

    public RawImage selectedimage;
    public RectTransform damagechartext;
    public RectTransform fireratechartext;
    public RectTransform energycostchartext;
    public RectTransform weaponcost;
    public RectTransform desctext;


    private string URL_weaponmanager = "http://www.gameserver.example/unity/Dotalypse/weaponmanager.php";
    /// <summary>
    /// Each flag becomes true only when its step succeeds, and the polling coroutines check these
    /// flags every 0.1 seconds. OnEnable resets all three to false.
    /// </summary>
    private bool STATUS_COgetUnlockWeaponsCost;
    private bool STATUS_COgetUpgradeWeaponsCost;
    private bool STATUS_weapon_unlock_bought;


    public virtual void OnEnable()
    {
        STATUS_COgetUnlockWeaponsCost = false;
        STATUS_COgetUpgradeWeaponsCost = false;
        STATUS_weapon_unlock_bought = false;
        this.selectedweaponindex = -1;
        this.initWeaponsPanel();
    }


    public virtual void OnDisable()
    {
        this.disposeWeaponsPanel();
    }


    /// <summary>
    /// Polls every 0.1 seconds until the unlock-cost request has succeeded. It runs as its own
    /// coroutine, so initWeaponsPanel continues and builds the buttons in the same frame. If the
    /// request fails, the flag stays false and this loop keeps running.
    /// </summary>
    private IEnumerator syncCOgetUnlockWeaponsCost()
    {
        while (!STATUS_COgetUnlockWeaponsCost)
            yield return new WaitForSeconds(.1f);
    }


    private IEnumerator syncCOgetUpgradeWeaponsCost()
    {
        while (!STATUS_COgetUpgradeWeaponsCost)
            yield return new WaitForSeconds(.1f);
    }


    /// <summary>
    /// The cost request is only started here, so weaponscost may still be empty when the buttons
    /// appear. getWeapons must run before fillContents because the button loops iterate over the
    /// lists it fills.
    /// </summary>
    private void initWeaponsPanel()
    {
        StartCoroutine(COgetUnlockWeaponsCost());
        StartCoroutine(syncCOgetUnlockWeaponsCost());
        COgetUpgradeWeaponsCost();
        StartCoroutine(syncCOgetUpgradeWeaponsCost());
        this.getWeapons();
        this.fillContents();
    }


    /// <summary>
    /// Lays out each category as one row. x starts at -200 and steps by 50 per button, so the fifth
    /// button sits at 0 and the ninth at 200, while y is forced to 0. Each button is named with its
    /// weapon index as text. unlocked is indexed by weapon index, so GameManagerScript's array must
    /// cover every index.
    /// </summary>
    private void fillWeaponsContent()
    {
        int i = 0;
        int x_offset = -200;
        bool[] unlocked = GameObject.Find("GameManager").GetComponent<GameManagerScript>().getUnlockedWeapons();
        RectTransform button = null;
        Vector3 pos;
        ColorBlock colorblock;
        for (i = 0; i < primaryunlocked.length; i++)
        {
            button = Object.Instantiate(inventorybutton, Vector3.zero, Quaternion.identity) as RectTransform;
            button.GetComponentInChildren<RawImage>().texture = GameObject.Find("Player").GetComponent<WeaponControllerScript>().getTexture((int)primaryunlocked[i]);
            // SetParent keeps the world transform by default, so the scale and local position are
            // set after it.
            button.SetParent(primarycontent);
            button.name = primaryunlocked[i].ToString();
            button.localScale = Vector3.one;
            pos = button.localPosition;
            pos.x = x_offset;
            button.localPosition = pos;
            pos = button.localPosition;
            pos.y = 0;
            button.localPosition = pos;
            // Only the normal colour changes. ColorBlock is a struct, so it is copied out, edited
            // and assigned back.
            if (unlocked[(int)primaryunlocked[i]])
            {
                colorblock = button.GetComponent<Button>().colors;
                colorblock.normalColor = Color.green;
                button.GetComponent<Button>().colors = colorblock;
            }
            x_offset += 50;
        }

        x_offset = -200;
        for (i = 0; i < secondaryunlocked.length; i++)
        {
            button = Object.Instantiate(inventorybutton, Vector3.zero, Quaternion.identity) as RectTransform;
            button.GetComponentInChildren<RawImage>().texture = GameObject.Find("Player").GetComponent<WeaponControllerScript>().getTexture((int)secondaryunlocked[i]);
            button.SetParent(secondarycontent);
            button.name = secondaryunlocked[i].ToString();
            button.localScale = Vector3.one;
            pos = button.localPosition;
            pos.x = x_offset;
            button.localPosition = pos;
            pos = button.localPosition;
            pos.y = 0;
            button.localPosition = pos;
            if (unlocked[(int)secondaryunlocked[i]])
            {
                colorblock = button.GetComponent<Button>().colors;
                colorblock.normalColor = Color.green;
                button.GetComponent<Button>().colors = colorblock;
            }
            x_offset += 50;
        }

        x_offset = -200;
        for (i = 0; i < specialunlocked.length; i++)
        {
            button = Object.Instantiate(inventorybutton, Vector3.zero, Quaternion.identity) as RectTransform;
            button.GetComponentInChildren<RawImage>().texture = GameObject.Find("Player").GetComponent<WeaponControllerScript>().getTexture((int)specialunlocked[i]);
            button.SetParent(specialcontent);
            button.name = specialunlocked[i].ToString();
            button.localScale = Vector3.one;
            pos = button.localPosition;
            pos.x = x_offset;
            button.localPosition = pos;
            pos = button.localPosition;
            pos.y = 0;
            button.localPosition = pos;
            if (unlocked[(int)specialunlocked[i]])
            {
                colorblock = button.GetComponent<Button>().colors;
                colorblock.normalColor = Color.green;
                button.GetComponent<Button>().colors = colorblock;
            }
            x_offset += 50;
        }
    }


    private void fillSelectionContent()
    {
    }


    private void fillContents()
    {
        this.fillWeaponsContent();
        this.fillSelectionContent();
    }


    /// <summary>
    /// Queries the type of each index from 0 to getNumberOfWeapons - 1. Types other than 1, 2 or 3
    /// go into no list. The lists are cleared only in disposeWeaponsPanel, so a second call without
    /// a disable in between would add each index twice.
    /// </summary>
    private void getWeapons()
    {
        int i = 0;
        int totalweapons = GameObject.Find("Player").GetComponent<WeaponControllerScript>().getNumberOfWeapons();
        for (i = 0; i < totalweapons; i++)
        {
            if (GameObject.Find("Player").GetComponent<WeaponControllerScript>().getWeaponType(i) == 1)
                primaryunlocked.Add(i);
            else if (GameObject.Find("Player").GetComponent<WeaponControllerScript>().getWeaponType(i) == 2)
                secondaryunlocked.Add(i);
            else if (GameObject.Find("Player").GetComponent<WeaponControllerScript>().getWeaponType(i) == 3)
                specialunlocked.Add(i);
        }
    }


    /// <summary>
    /// childCount is read once, and Destroy takes effect at the end of the frame. GetChild(i)
    /// therefore still sees every original child throughout the loop.
    /// </summary>
    private void clearChildren(RectTransform r)
    {
        int i = 0;
        int children = r.childCount;
        for (i = 0; i < children; i++)
            Destroy(r.GetChild(i).gameObject);
    }


    private void disposeWeaponsPanel()
    {
        primaryunlocked.Clear();
        secondaryunlocked.Clear();
        specialunlocked.Clear();
        this.clearChildren(primarycontent);
        this.clearChildren(secondarycontent);
        this.clearChildren(specialcontent);
    }



    private void COgetUpgradeWeaponsCost()
    {
    }




    /// <summary>
    /// Posts db_method=getUnlockWeaponsCost and expects a comma-separated list of integers. On an
    /// HTTP error the message is shown in the description text and the flag stays false. int.Parse
    /// throws on any non-integer entry, so an empty or malformed reply stops the coroutine without
    /// setting the flag.
    /// </summary>
    private IEnumerator COgetUnlockWeaponsCost()
    {
        WWWForm form = new WWWForm();
        form.AddField("db_method", "getUnlockWeaponsCost");
        WWW w = new WWW(URL_weaponmanager, form);
        yield return w;
        if (w.error != null)
        {
            desctext.GetComponent<Text>().text = w.error;
        }
        else
        {
            string[] s = null;
            s = w.text.Split(new char[] { ',' });
            int i = 0;
            for (i = 0; i < s.Length; i++)
                weaponscost.Add(int.Parse(s[i]));
            STATUS_COgetUnlockWeaponsCost = true;
        }
        w.Dispose();
    }


    /// <summary>
    /// Shows the icon, then either the cost or "Unlocked!". Reading weaponscost[id] needs the cost
    /// reply to have arrived with at least id + 1 entries.
    /// </summary>
    public virtual void setSelection(int id)
    {
        bool[] unlocked = GameObject.Find("GameManager").GetComponent<GameManagerScript>().getUnlockedWeapons();
        this.selectedweaponindex = id;
        selectedimage.texture = GameObject.Find("Player").GetComponent<WeaponControllerScript>().getTexture(id);
        if (!unlocked[id])
            weaponcost.GetComponent<Text>().text = weaponscost[id].ToString();
        else
            weaponcost.GetComponent<Text>().text = "Unlocked!";
    }


    /// <summary>
    /// An id of -1 shows dashes in all three fields. The fire rate is getFirerateInv rounded to one
    /// decimal; for example, 2.46 is shown as 2.5.
    /// </summary>
    public virtual void setCharacteristics(int id)
    {
        if (id != -1)
        {
            damagechartext.GetComponent<Text>().text = GameObject.Find("Player").GetComponent<WeaponControllerScript>().getDamage(id).ToString();
            fireratechartext.GetComponent<Text>().text = System.Math.Round(GameObject.Find("Player").GetComponent<WeaponControllerScript>().getFirerateInv(id), 1).ToString();
            energycostchartext.GetComponent<Text>().text = GameObject.Find("Player").GetComponent<WeaponControllerScript>().getEnergycost(id).ToString();
        }
        else
        {
            damagechartext.GetComponent<Text>().text = "-";
            fireratechartext.GetComponent<Text>().text = "-";
            energycostchartext.GetComponent<Text>().text = "-";
        }
    }


    /// <summary>
    /// With -1, the integer overload of Random.Range(0, 5) excludes 5 and returns 0 to 4, so one of
    /// the five lines is always chosen.
    /// </summary>
    public virtual void setDescription(int id)
    {
        if (id != -1)
        {
            desctext.GetComponent<Text>().text = GameObject.Find("Player").GetComponent<WeaponControllerScript>().getDescription(id).ToString();
        }
        else
        {
            int index = 0;
            string text = null;
            index = Random.Range(0, 5);

            if (index == 0)
                text = "Spend pocket dots here!";
            else if (index == 1)
                text = "Choose a weapon then pay me!";
            else if (index == 2)
                text = "Do you need more weapons?";
            else if (index == 3)
                text = "War times makes me rich";
            else if (index == 4)
                text = "Please free this world, but pay me";

            desctext.GetComponent<Text>().text = text;
        }
    }


    /// <summary>
    /// Waits, polling every 0.1 seconds, until a purchase has succeeded. The flag is set only in
    /// CObuyWeaponUnlock's success branch.
    /// </summary>
    private IEnumerator waitStatusAttributeSync()
    {
        while (!STATUS_weapon_unlock_bought)
            yield return new WaitForSeconds(.1f);
    }


    public virtual void buyWeaponUnlock()
    {
        StartCoroutine(CObuyWeaponUnlock());
    }


    /// <summary>
    /// The buy button stays disabled for the whole request, so a second press cannot start another
    /// purchase. Every path re-enables it at the end.
    /// </summary>
    private IEnumerator CObuyWeaponUnlock()
    {
        buybutton.interactable = false;
        bool[] unlocked = GameObject.Find("GameManager").GetComponent<GameManagerScript>().getUnlockedWeapons();
        // A request is sent only for a selected weapon that is still locked; every other case only
        // shows a message.
        if ((selectedweaponindex != -1) && (!unlocked[selectedweaponindex]))
        {
            WWWForm form = new WWWForm();
            form.AddField("db_nick", GameObject.Find("GameManager").GetComponent<GameManagerScript>().getUser());
            form.AddField("db_index", selectedweaponindex.ToString());
            form.AddField("db_method", "buyWeaponUnlock");
            WWW w = new WWW(URL_weaponmanager, form);
            yield return w;
            // "0" is checked before "1", so a reply containing both counts as success. A reply
            // with neither is reported as a transaction error. The unlock is recorded locally
            // through setUnlockedWeapons only on success.
            if (w.error != null)
                desctext.GetComponent<Text>().text = w.error;
            else if (w.text.Contains("0"))
            {
                desctext.GetComponent<Text>().text = "Thanks for buying this weapon unlock!";
                GameObject.Find("GameManager").GetComponent<GameManagerScript>().setUnlockedWeapons(selectedweaponindex, true);
                STATUS_weapon_unlock_bought = true;
            }
            else if (w.text.Contains("1"))
                desctext.GetComponent<Text>().text = "You can't afford this!";
            else
                desctext.GetComponent<Text>().text = "Transaction Error, check your Internet connection or reset the game.";
            w.Dispose();
        }
        else
        {
            if (selectedweaponindex != -1 && unlocked[selectedweaponindex])
                desctext.GetComponent<Text>().text = "You have already unlocked this weapon!";
            else
                desctext.GetComponent<Text>().text = "You need to select one weapon to unlock or upgrade DOT!";
        }

        buybutton.interactable = true;
        // This runs on every path, so the Player's bank value is re-read after each attempt
        // whatever the outcome.
        StartCoroutine(GameObject.Find("Player").GetComponent<PlayerManagerScript>().COReadBank_DB());
    }


    public virtual void Main()
    {
    }
}
