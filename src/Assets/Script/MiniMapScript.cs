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
    public Transform playertile;
    public Transform nosignalscreen;
    private Transform minimapplayer;
    private int[,] map;
    private Vector3 playerposition;
    private int MAPSIZE = 100;
    private int MAPSCALE = 10;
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

    private Vector3 playerCoord2mapCoord(Vector3 v)
    {
        return new Vector3(v.x/(float) this.MAPSCALE - (float) (MAPSIZE/2/MAPSCALE), v.z/(float) MAPSCALE - (float) (MAPSIZE/2/MAPSCALE), -0.3f);
    }

    public virtual void setPlayerPosition(Vector3 v)
    {
        MiniMapScript miniMapScript = this;
        v = miniMapScript.playerCoord2mapCoord(v);
        this.minimapplayer.localPosition = v;
    }

    public virtual void renderExitPortalAt(Vector3 pos)
    {
        Transform transform = null;
        transform = UnityEngine.Object.Instantiate((UnityEngine.Object)this.getTileByRoomType(this.TYPEEXITPORTAL), Vector3.zero, Quaternion.identity) as Transform;
        transform.parent = this.transform;
        transform.transform.localPosition = new Vector3(pos.x / (float) this.MAPSCALE - (float) (this.MAPSIZE / 2 / this.MAPSCALE), pos.z / (float) this.MAPSCALE - (float) (this.MAPSIZE / 2 / this.MAPSCALE), -0.25f);
        Vector3 scale = transform.localScale;
        scale.x = 0.75f;
        transform.localScale = scale;
        scale = transform.localScale;
        scale.y = 0.75f;
        transform.localScale = scale;
    }

    public virtual void renderNitrogenAt(Vector3 pos)
    {
        Transform transform = null;
        transform = UnityEngine.Object.Instantiate((UnityEngine.Object)this.getTileByRoomType(this.TYPENITROGEN), Vector3.zero, Quaternion.identity) as Transform;
        transform.parent = this.transform;
        transform.transform.localPosition = new Vector3(pos.x / (float) this.MAPSCALE - (float) (this.MAPSIZE / 2 / this.MAPSCALE), pos.z / (float) this.MAPSCALE - (float) (this.MAPSIZE / 2 / this.MAPSCALE), -0.25f);
        Vector3 scale = transform.localScale;
        scale.x = 0.75f;
        transform.localScale = scale;
        scale = transform.localScale;
        scale.y = 0.75f;
        transform.localScale = scale;
    }

    public virtual void renderSpawnPointAt(Vector3 pos)
    {
        Transform transform = null;
        transform = UnityEngine.Object.Instantiate((UnityEngine.Object)this.getTileByRoomType(this.TYPESPAWN), Vector3.zero, Quaternion.identity) as Transform;
        transform.parent = this.transform;
        transform.transform.localPosition = new Vector3(pos.x / (float) this.MAPSCALE - (float) (this.MAPSIZE / 2 / this.MAPSCALE), pos.z / (float) this.MAPSCALE - (float) (this.MAPSIZE / 2 / this.MAPSCALE), -0.25f);
        Vector3 scale = transform.localScale;
        scale.x = 0.75f;
        transform.localScale = scale;
        scale = transform.localScale;
        scale.y = 0.75f;
        transform.localScale = scale;
    }

    public virtual void renderClearSpawnPointAt(Vector3 pos)
    {
        Transform transform = null;
        transform = UnityEngine.Object.Instantiate((UnityEngine.Object)this.getTileByRoomType(this.TYPECLEARSPAWN), Vector3.zero, Quaternion.identity) as Transform;
        transform.parent = this.transform;
        transform.transform.localPosition = new Vector3(pos.x / (float) this.MAPSCALE - (float) (this.MAPSIZE / 2 / this.MAPSCALE), pos.z / (float) this.MAPSCALE - (float) (this.MAPSIZE / 2 / this.MAPSCALE), -0.25f);
        Vector3 scale = transform.localScale;
        scale.x = 0.75f;
        transform.localScale = scale;
        scale = transform.localScale;
        scale.y = 0.75f;
        transform.localScale = scale;
    }

    public virtual void renderBankAt(Vector3 pos)
    {
        Transform transform = null;
        transform = UnityEngine.Object.Instantiate((UnityEngine.Object)this.getTileByRoomType(this.TYPEBANK), Vector3.zero, Quaternion.identity) as Transform;
        transform.parent = this.transform;
        transform.transform.localPosition = new Vector3(pos.x / (float) this.MAPSCALE - (float) (this.MAPSIZE / 2 / this.MAPSCALE), pos.z / (float) this.MAPSCALE - (float) (this.MAPSIZE / 2 / this.MAPSCALE), -0.25f);
        Vector3 scale = transform.localScale;
        scale.x = 0.75f;
        transform.localScale = scale;
        scale = transform.localScale;
        scale.y = 0.75f;
        transform.localScale = scale;
    }

    private Transform getTileByRoomType(int i)
    {
        int num = i;
        if (num == this.TYPEBLANK)
            return this.tileblank;
        if (num == this.TYPEGENERATOR)
            return this.tilegenerator;
        if (num == this.TYPEMAZE)
            return this.tilemaze;
        if (num == this.TYPEOPENMAZE)
            return this.tileopenmaze;
        if (num == this.TYPESPAWN)
            return this.tilespawn;
        if (num == this.TYPENITROGEN)
            return this.tilenitrogen;
        if (num == this.TYPECLEARSPAWN)
            return this.tileclearspawn;
        if (num == this.TYPEEXITPORTAL)
            return this.tileexitportal;
        if (num == this.TYPEBANK)
            return this.tilebank;
        return num == this.TYPESHOP ? this.tileshop : (Transform)null;
    }

    private Color getColorByRoomType(int i)
    {
        int num = i;
        Color color = default(Color);
        if (num == this.TYPEBLANK)
            return new Color(0.1f, 0.1f, 0.1f, 1f);
        return num == this.TYPEGENERATOR ? new Color(0.3f, 0.0f, 0.01f, 1f) : num == this.TYPEMAZE ? new Color(0.0f, 0.3f, 0.0f, 1f) : color;
    }

    public virtual void renderMap()
    {
        int index;
        Transform[] rooms = ((MapGeneratorScript) UnityEngine.GameObject.Find("MapGenerator").GetComponent(typeof (MapGeneratorScript))).getRooms();
        Transform transform = null;
        transform = UnityEngine.Object.Instantiate((UnityEngine.Object)this.getTileByRoomType(this.TYPEBLANK), Vector3.zero, Quaternion.identity) as Transform;
        transform.parent = this.transform;
        transform.transform.localPosition = Vector3.zero;
        float width = transform.localScale.x * (float) this.MAPSIZE;
        Vector3 scale = transform.localScale;
        scale.x = width;
        transform.localScale = scale;
        float height = transform.localScale.y * (float) this.MAPSIZE;
        scale = transform.localScale;
        scale.y = height;
        transform.localScale = scale;
        for (index = 0; index < rooms.Length; ++index)
        {
            transform = UnityEngine.Object.Instantiate((UnityEngine.Object)this.getTileByRoomType(((RoomScript) rooms[index].GetComponent(typeof (RoomScript))).getRoomType()), Vector3.zero, Quaternion.identity) as Transform;
            transform.parent = this.transform;
            transform.transform.localPosition = new Vector3(rooms[index].position.x / (float) this.MAPSCALE - (float) (this.MAPSIZE / 2 / this.MAPSCALE), rooms[index].position.z / (float)this.MAPSCALE - (float) (this.MAPSIZE / 2 / this.MAPSCALE), -0.2f);
            float roomWidth = transform.localScale.x * ((RoomScript) rooms[index].GetComponent(typeof (RoomScript))).getWidth();
            Vector3 roomScale = transform.localScale;
            roomScale.x = roomWidth;
            transform.localScale = roomScale;
            float roomHeight = transform.localScale.y * ((RoomScript) rooms[index].GetComponent(typeof (RoomScript))).getHeight();
            roomScale = transform.localScale;
            roomScale.y = roomHeight;
            transform.localScale = roomScale;
        }
    }

    public virtual void getMap()
    {
        this.map = ((MapGeneratorScript) UnityEngine.GameObject.Find("MapGenerator").GetComponent(typeof (MapGeneratorScript))).getMapMatrix();
    }

    public virtual void Start()
    {
        this.Invoke("getMap", 5f);
        this.Invoke("renderMap", 8f);
        this.Invoke("disableNoSignal", 10f);
        this.minimapplayer = (Transform) UnityEngine.Object.Instantiate((UnityEngine.Object)this.playertile, Vector3.zero, Quaternion.identity);
        this.minimapplayer.parent = this.transform;
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
