/*
 * Draws a minimap as child tiles under this object: a scaled background, one tile per generated
 * room, and smaller markers that other scripts place for the exit portal, nitrogen barrels, spawn
 * points and banks. World x/z positions become local tile positions by dividing by MAPSCALE and
 * subtracting MAPSIZE/2/MAPSCALE. Start creates the player marker at once, then on timers fetches
 * the map matrix, draws the rooms and hides the no-signal screen. The z offsets separate the
 * layers: background 0, rooms -0.2, markers -0.25, player -0.3.
 */
using System;
using UnityEngine;

[Serializable]
public class MiniMapScript : MonoBehaviour
{
    public Transform tile;
    public Transform tileblank;
    public Transform tilegenerator;
    public Transform tilemaze;
    public Transform tileopenmaze;
    public Transform tilespawn;
    public Transform tileexitportal;
    public Transform tileclearspawn;
    public Transform tilenitrogen;
    public Transform tilebank;
    public Transform tileshop;
    /// <summary>
    /// Prefab cloned once in Start as the moving player marker; setPlayerPosition needs that clone,
    /// so it must not be called before Start.
    /// </summary>
    public Transform playertile;
    public Transform nosignalscreen;
    private Transform minimapplayer;
    private int[,] map;
    private Vector3 playerposition;
    /// <summary>
    /// Width of the background in prefab-scale units; it is also halved and divided by MAPSCALE to
    /// centre the map, giving 100/2/10 = 5 in integer arithmetic.
    /// </summary>
    private int MAPSIZE = 100;
    /// <summary>
    /// World units per minimap unit; a room 10 units further along x lands one tile further along.
    /// </summary>
    private int MAPSCALE = 10;
    /// <summary>
    /// Room-type codes compared with RoomScript.getRoomType() to choose a tile prefab in
    /// getTileByRoomType.
    /// </summary>
    private int TYPEBLANK = 0;
    private int TYPEGENERATOR = 1;
    private int TYPEMAZE = 2;
    private int TYPEOPENMAZE = 3;
    private int TYPESPAWN = 4;
    private int TYPENITROGEN = 5;
    private int TYPECLEARSPAWN = 6;
    private int TYPEEXITPORTAL = 7;
    private int TYPEBANK = 8;
    private int TYPESHOP = 9;
    private void disableNoSignal()
    {
        ((MeshRenderer) nosignalscreen.GetComponent(typeof (MeshRenderer))).enabled = false;
    }

    /// <summary>
    /// Worked example: world (50, y, 30) gives (50/10 - 5, 30/10 - 5, -0.3) = (0, -2, -0.3); world
    /// y is dropped and world z becomes map y.
    /// </summary>
    private Vector3 playerCoord2mapCoord(Vector3 v)
    {
        return new Vector3(v.x/this.MAPSCALE - (MAPSIZE/2/MAPSCALE), v.z/MAPSCALE - (MAPSIZE/2/MAPSCALE), -0.3f);
    }

    public virtual void setPlayerPosition(Vector3 v)
    {
        v = this.playerCoord2mapCoord(v);
        this.minimapplayer.localPosition = v;
    }

    /// <summary>
    /// The render*At methods share one pattern: clone the prefab for a type, parent it here,
    /// position it with the same x/z conversion at z -0.25, and set x and y scale to 0.75 so
    /// markers stay smaller than a unit tile.
    /// </summary>
    public virtual void renderExitPortalAt(Vector3 pos)
    {
        Transform tileobj = null;
        tileobj = UnityEngine.Object.Instantiate(this.getTileByRoomType(this.TYPEEXITPORTAL), Vector3.zero, Quaternion.identity) as Transform;
        tileobj.parent = this.transform;
        tileobj.localPosition = new Vector3(pos.x / this.MAPSCALE - (this.MAPSIZE / 2 / this.MAPSCALE), pos.z / this.MAPSCALE - (this.MAPSIZE / 2 / this.MAPSCALE), -0.25f);
        Vector3 scale = tileobj.localScale;
        scale.x = 0.75f;
        tileobj.localScale = scale;
        scale = tileobj.localScale;
        scale.y = 0.75f;
        tileobj.localScale = scale;
    }

    public virtual void renderNitrogenAt(Vector3 pos)
    {
        Transform tileobj = null;
        tileobj = UnityEngine.Object.Instantiate(this.getTileByRoomType(this.TYPENITROGEN), Vector3.zero, Quaternion.identity) as Transform;
        tileobj.parent = this.transform;
        tileobj.localPosition = new Vector3(pos.x / this.MAPSCALE - (this.MAPSIZE / 2 / this.MAPSCALE), pos.z / this.MAPSCALE - (this.MAPSIZE / 2 / this.MAPSCALE), -0.25f);
        Vector3 scale = tileobj.localScale;
        scale.x = 0.75f;
        tileobj.localScale = scale;
        scale = tileobj.localScale;
        scale.y = 0.75f;
        tileobj.localScale = scale;
    }

    public virtual void renderSpawnPointAt(Vector3 pos)
    {
        Transform tileobj = null;
        tileobj = UnityEngine.Object.Instantiate(this.getTileByRoomType(this.TYPESPAWN), Vector3.zero, Quaternion.identity) as Transform;
        tileobj.parent = this.transform;
        tileobj.localPosition = new Vector3(pos.x / this.MAPSCALE - (this.MAPSIZE / 2 / this.MAPSCALE), pos.z / this.MAPSCALE - (this.MAPSIZE / 2 / this.MAPSCALE), -0.25f);
        Vector3 scale = tileobj.localScale;
        scale.x = 0.75f;
        tileobj.localScale = scale;
        scale = tileobj.localScale;
        scale.y = 0.75f;
        tileobj.localScale = scale;
    }

    public virtual void renderClearSpawnPointAt(Vector3 pos)
    {
        Transform tileobj = null;
        tileobj = UnityEngine.Object.Instantiate(this.getTileByRoomType(this.TYPECLEARSPAWN), Vector3.zero, Quaternion.identity) as Transform;
        tileobj.parent = this.transform;
        tileobj.localPosition = new Vector3(pos.x / this.MAPSCALE - (this.MAPSIZE / 2 / this.MAPSCALE), pos.z / this.MAPSCALE - (this.MAPSIZE / 2 / this.MAPSCALE), -0.25f);
        Vector3 scale = tileobj.localScale;
        scale.x = 0.75f;
        tileobj.localScale = scale;
        scale = tileobj.localScale;
        scale.y = 0.75f;
        tileobj.localScale = scale;
    }

    public virtual void renderBankAt(Vector3 pos)
    {
        Transform tileobj = null;
        tileobj = UnityEngine.Object.Instantiate(this.getTileByRoomType(this.TYPEBANK), Vector3.zero, Quaternion.identity) as Transform;
        tileobj.parent = this.transform;
        tileobj.localPosition = new Vector3(pos.x / this.MAPSCALE - (this.MAPSIZE / 2 / this.MAPSCALE), pos.z / this.MAPSCALE - (this.MAPSIZE / 2 / this.MAPSCALE), -0.25f);
        Vector3 scale = tileobj.localScale;
        scale.x = 0.75f;
        tileobj.localScale = scale;
        scale = tileobj.localScale;
        scale.y = 0.75f;
        tileobj.localScale = scale;
    }

    /// <summary>
    /// Returns null for any code outside 0 to 9, and Instantiate in the callers is then given no
    /// prefab.
    /// </summary>
    private Transform getTileByRoomType(int i)
    {
        if (i == this.TYPEBLANK)
            return this.tileblank;
        if (i == this.TYPEGENERATOR)
            return this.tilegenerator;
        if (i == this.TYPEMAZE)
            return this.tilemaze;
        if (i == this.TYPEOPENMAZE)
            return this.tileopenmaze;
        if (i == this.TYPESPAWN)
            return this.tilespawn;
        if (i == this.TYPENITROGEN)
            return this.tilenitrogen;
        if (i == this.TYPECLEARSPAWN)
            return this.tileclearspawn;
        if (i == this.TYPEEXITPORTAL)
            return this.tileexitportal;
        if (i == this.TYPEBANK)
            return this.tilebank;
        return i == this.TYPESHOP ? this.tileshop : null;
    }

    /// <summary>
    /// Only blank, generator and maze have colours; any other code returns default(Color), which is
    /// transparent black (0, 0, 0, 0).
    /// </summary>
    private Color getColorByRoomType(int i)
    {
        Color color = default(Color);
        if (i == this.TYPEBLANK)
            return new Color(0.1f, 0.1f, 0.1f, 1f);
        return i == this.TYPEGENERATOR ? new Color(0.3f, 0.0f, 0.01f, 1f) : i == this.TYPEMAZE ? new Color(0.0f, 0.3f, 0.0f, 1f) : color;
    }

    /// <summary>
    /// Finds the generator by the object name "MapGenerator", so it must exist and hold its rooms
    /// when this runs; an empty room array draws only the background.
    /// </summary>
    public virtual void renderMap()
    {
        int index;
        Transform[] rooms = ((MapGeneratorScript) UnityEngine.GameObject.Find("MapGenerator").GetComponent(typeof (MapGeneratorScript))).getRooms();
        Transform tileobj = null;
        tileobj = UnityEngine.Object.Instantiate(this.getTileByRoomType(this.TYPEBLANK), Vector3.zero, Quaternion.identity) as Transform;
        tileobj.parent = this.transform;
        tileobj.localPosition = Vector3.zero;
        // The background keeps its prefab scale multiplied by MAPSIZE, so a prefab of scale 1
        // becomes 100 by 100 centred at the local origin.
        float width = tileobj.localScale.x * this.MAPSIZE;
        Vector3 scale = tileobj.localScale;
        scale.x = width;
        tileobj.localScale = scale;
        float height = tileobj.localScale.y * this.MAPSIZE;
        scale = tileobj.localScale;
        scale.y = height;
        tileobj.localScale = scale;
        for (index = 0; index < rooms.Length; ++index)
        {
            // Each room picks its tile from its own type code and is placed using its world
            // position, converted in the same way as playerCoord2mapCoord.
            tileobj = UnityEngine.Object.Instantiate(this.getTileByRoomType(((RoomScript) rooms[index].GetComponent(typeof (RoomScript))).getRoomType()), Vector3.zero, Quaternion.identity) as Transform;
            tileobj.parent = this.transform;
            tileobj.localPosition = new Vector3(rooms[index].position.x / this.MAPSCALE - (this.MAPSIZE / 2 / this.MAPSCALE), rooms[index].position.z / this.MAPSCALE - (this.MAPSIZE / 2 / this.MAPSCALE), -0.2f);
            // Room tiles are stretched by the room's width and height, so a unit prefab for a 3 by
            // 2 room becomes 3 by 2 on the map.
            float roomWidth = tileobj.localScale.x * ((RoomScript) rooms[index].GetComponent(typeof (RoomScript))).getWidth();
            Vector3 roomScale = tileobj.localScale;
            roomScale.x = roomWidth;
            tileobj.localScale = roomScale;
            float roomHeight = tileobj.localScale.y * ((RoomScript) rooms[index].GetComponent(typeof (RoomScript))).getHeight();
            roomScale = tileobj.localScale;
            roomScale.y = roomHeight;
            tileobj.localScale = roomScale;
        }
    }

    public virtual void getMap()
    {
        // Stores the generator's map matrix in map; this relies on the same named "MapGenerator"
        // object.
        this.map = ((MapGeneratorScript) UnityEngine.GameObject.Find("MapGenerator").GetComponent(typeof (MapGeneratorScript))).getMapMatrix();
    }

    public virtual void Start()
    {
        // Timed calls are made by method name, so renaming getMap, renderMap or disableNoSignal
        // silently stops them; the screen stays up until 10 seconds, after the rooms are drawn at
        // 8.
        this.Invoke("getMap", 5f);
        this.Invoke("renderMap", 8f);
        this.Invoke("disableNoSignal", 10f);
        // The player marker is created without delay, so setPlayerPosition can move it in the
        // frames before the rooms appear.
        this.minimapplayer = (Transform) UnityEngine.Object.Instantiate(this.playertile, Vector3.zero, Quaternion.identity);
        this.minimapplayer.parent = this.transform;
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
