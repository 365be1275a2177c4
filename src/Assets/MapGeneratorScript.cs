/*
 * Builds a random level when the component starts: rooms are scattered over a MAPSIZE by MAPSIZE
 * grid first, then spawners, bank, portals, pickups, barrels and scenery are dropped onto free
 * cells. The shared mapmatrix records what occupies each cell, so each later placement step sees
 * what earlier steps claimed, and the call order in generateMap therefore matters. World positions
 * (x, z) map to matrix cells through the convert helpers, which flip and transpose the axes. Room
 * placement keeps its candidate in the selected* fields between the select, check, mark and
 * instantiate steps.
 */
using UnityEngine;

[System.Serializable]
public class MapGeneratorScript : MonoBehaviour {
	/// <summary>
	/// Exclusive upper bound for the random room index, so roomcatalog needs at least this many
	/// entries.
	/// </summary>
	public int NCATALOGROOMS = 22;
	/// <summary>
	/// Consecutive failed placements allowed for one room before room generation stops early.
	/// </summary>
	private int MAXTRIES = 200;
	private int MAPSIZE = 100;
	private int MINROOMS = 4;
	private int MAXROOMS = 30;
	/// <summary>
	/// Padding added to the candidate room's width and height before the overlap test, about two
	/// cells on each side.
	/// </summary>
	private int SIZE_OFFSET = 4;
	public Transform[] env_stonecatalog;
	public Transform[] env_grasscatalog;
	public Transform[] env_bushcatalog;
	public Transform env_pipecatalog;
	public Transform env_geisercatalog;
	private int MINPOWERUPS = 5;
	private int MAXPOWERUPS = 15;
	public Transform[] powerup_catalog;
	public Transform nitrogenpoint;
	private int MINNITROGEN = 2;
	private int MAXNITROGEN = 5;
	public Transform portal;
	private int MINPORTAL;
	private int MAXPORTAL = 7;
	public Transform explosivebarrel;
	private int MINEBARREL = 10;
	private int MAXEBARREL = 30;
	public Transform bank;
	private bool isdotshopplaced;
	public Transform newlevelportal;
	/// <summary>
	/// Value written to matrix cells taken by items; being non-zero, it makes later free-cell tests
	/// reject those cells.
	/// </summary>
	private int ITEM_MARK = -1;
	public Transform spawnpoint;
	private int MINSPAWN = 4;
	private int MAXSPAWN = 10;
	/// <summary>
	/// Cell values: 0 is free, a room cell holds that room's getRoomType() value, and an item cell
	/// holds ITEM_MARK.
	/// </summary>
	public int[,] mapmatrix;
	public int nrooms;
	private int roomcounter;
	public Transform[] roomcatalog;
	public Transform[] rooms;
	/// <summary>
	/// Shared by both putRoom overloads; counts consecutive failures and is reset to 0 after each
	/// successful placement.
	/// </summary>
	private int tries;
	private Transform selectedroom;
	private int selectedx;
	private int selectedy;
	private int selectedrotation;
	private Vector2 selectedroomplace;
	public MapGeneratorScript ()
	{
		// Sized here as well as in clearMapMatrix, so getMapMatrix never returns null before
		// generation.
		mapmatrix = new int[MAPSIZE,MAPSIZE];
	}
	public virtual Transform[] getRooms ()
	{
		return rooms;
	}
	public virtual int[,] getMapMatrix ()
	{
		return mapmatrix;
	}
	public virtual void generateMap ()
	{
		tries = 0;
		clearMapMatrix();
		// Random.Range with ints excludes the upper bound, so 4 to 29 rooms are attempted.
		nrooms = Random.Range(MINROOMS,MAXROOMS);
		rooms = new Transform[nrooms];
		// Catalog entry 13 is always placed first, before any randomly chosen room.
		putRoom(13);
		roomcounter = 1;
		// A putRoom that exhausts its retries sets nrooms to 0, which ends this loop on its next
		// check.
		for (; roomcounter < nrooms; ++roomcounter)
		{
			putRoom();
		}
		// Rooms must exist first, because the respawn point comes from a placed room and all later
		// placements avoid cells marked by rooms.
		generatePlayerRespawnPosition();
		generateEnemySpawners();
		generateBank();
		generateMapPortals();
		generatePortal();
		generateNitrogenPoints();
		generateExplosiveBarrels();
		generatePowerUps();
		generateEnvStones();
		generateEnvPipes();
		generateEnvGeisers();
		generateEnvBushes();
	}
	public virtual void selectRoom ()
	{
		int i = Random.Range(0,NCATALOGROOMS);
		selectedroom = roomcatalog[i];
	}
	public virtual void selectRoomPlace ()
	{
		selectedx = Random.Range(0,MAPSIZE);
		selectedy = Random.Range(0,MAPSIZE);
	}
	/// <summary>
	/// Picks one of the four quarter turns about the vertical axis.
	/// </summary>
	public virtual void selectRoomRotation ()
	{
		int i = Random.Range(0,4);
		if (i == 0)
		{
			selectedrotation = 0;
		}
		else if (i == 1)
		{
			selectedrotation = 90;
		}
		else if (i == 2)
		{
			selectedrotation = 180;
		}
		else if (i == 3)
		{
			selectedrotation = 270;
		}
	}
	/// <summary>
	/// World x equals the matrix column, and world z equals MAPSIZE minus the matrix row; the next
	/// three helpers cover the other directions.
	/// </summary>
	private int convert_X_MapMatrix2World (int x, int y)
	{
		return y;
	}
	private int convert_Y_MapMatrix2World (int x, int y)
	{
		return MAPSIZE - x;
	}
	/// <summary>
	/// Example: world (10, 30) maps to matrix row 100 - 30 = 70, column 10.
	/// </summary>
	private int convert_X_World2MapMatrix (int x, int y)
	{
		return MAPSIZE - y;
	}
	private int convert_Y_World2MapMatrix (int x, int y)
	{
		return x;
	}
	/// <summary>
	/// Returns false only when the cell and every neighbour inside the grid hold 0, so callers
	/// place an item where this returns false; the edge and corner branches drop the neighbours
	/// that would fall outside the array.
	/// </summary>
	private bool checkBoundaries (int x, int z)
	{
		{
			if (x == 0 && z == 0)
			{
				if (mapmatrix[x, z] == 0 && mapmatrix[x + 1, z] == 0 && mapmatrix[x, z + 1] == 0 && mapmatrix[x + 1, z + 1] == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			else if (x == 0 && z == MAPSIZE - 1)
			{
				if (mapmatrix[x, z] == 0 && mapmatrix[x + 1, z] == 0 && mapmatrix[x, z - 1] == 0 && mapmatrix[x + 1, z - 1] == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			else if (x == MAPSIZE - 1 && z == 0)
			{
				if (mapmatrix[x, z] == 0 && mapmatrix[x - 1, z] == 0 && mapmatrix[x, z + 1] == 0 && mapmatrix[x - 1, z + 1] == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			else if (x == MAPSIZE - 1 && z == MAPSIZE - 1)
			{
				if (mapmatrix[x, z] == 0 && mapmatrix[x - 1, z] == 0 && mapmatrix[x, z - 1] == 0 && mapmatrix[x - 1, z - 1] == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			else if (x == 0)
			{
				if (mapmatrix[x, z] == 0 && mapmatrix[x, z + 1] == 0 && mapmatrix[x, z - 1] == 0 && mapmatrix[x + 1, z - 1] == 0 && mapmatrix[x + 1, z] == 0 && mapmatrix[x + 1, z + 1] == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			else if (x == MAPSIZE - 1)
			{
				if (mapmatrix[x, z] == 0 && mapmatrix[x, z + 1] == 0 && mapmatrix[x, z - 1] == 0 && mapmatrix[x - 1, z - 1] == 0 && mapmatrix[x - 1, z] == 0 && mapmatrix[x - 1, z + 1] == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			else if (z == 0)
			{
				if (mapmatrix[x, z] == 0 && mapmatrix[x + 1, z] == 0 && mapmatrix[x - 1, z] == 0 && mapmatrix[x + 1, z + 1] == 0 && mapmatrix[x, z + 1] == 0 && mapmatrix[x - 1, z + 1] == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			else if (z == MAPSIZE - 1)
			{
				if (mapmatrix[x, z] == 0 && mapmatrix[x + 1, z] == 0 && mapmatrix[x - 1, z] == 0 && mapmatrix[x + 1, z - 1] == 0 && mapmatrix[x, z - 1] == 0 && mapmatrix[x - 1, z - 1] == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			else if (mapmatrix[x, z] == 0 && mapmatrix[x + 1, z] == 0 && mapmatrix[x - 1, z] == 0 && mapmatrix[x + 1, z + 1] == 0 && mapmatrix[x, z + 1] == 0 && mapmatrix[x - 1, z + 1] == 0 && mapmatrix[x - 1, z - 1] == 0 && mapmatrix[x, z - 1] == 0 && mapmatrix[x + 1, z - 1] == 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
	}
	/// <summary>
	/// Returns true when the candidate fits: the padded footprint must stay inside the map and must
	/// not overlap any room placed so far.
	/// </summary>
	public virtual bool checkRoomCollision ()
	{
		int i = default(int);
		int width = ((RoomScript) selectedroom.GetComponent(typeof(RoomScript))).getWidth();
		int height = ((RoomScript) selectedroom.GetComponent(typeof(RoomScript))).getHeight();
		// At 90 or 270 degrees the room lies turned, so width and height are swapped.
		if (selectedrotation % 180 == 90) { width = height; height = ((RoomScript) selectedroom.GetComponent(typeof(RoomScript))).getWidth(); }
		width += SIZE_OFFSET;
		height += SIZE_OFFSET;
		{
			// Example: a 10 by 6 room turned 90 degrees becomes 6 by 10, padded to 10 by 14;
			// centred at (50, 40) it spans x 45..55 and z 33..47.
			if (selectedx + width / 2 > MAPSIZE)
			{
				return false;
			}
			else if (selectedy + height / 2 > MAPSIZE)
			{
				return false;
			}
			else if (selectedx - width / 2 < 0)
			{
				return false;
			}
			else if (selectedy - height / 2 < 0)
			{
				return false;
			}
			int rtop = selectedy + height / 2;
			int rleft = selectedx - width / 2;
			int rbot = selectedy - height / 2;
			int rright = selectedx + width / 2;
			int rroomright = default(int);
			int rroomtop = default(int);
			int rroombot = default(int);
			int rroomleft = default(int);
			i = 0;
			for (; i < roomcounter; ++i)
			{
				// Placed rooms are measured from their transform position and their unpadded,
				// unswapped catalog size.
				rroomtop = (int) (rooms[i].transform.position.z + ((RoomScript) rooms[i].GetComponent(typeof(RoomScript))).getHeight() / 2);
				rroomleft = (int) (rooms[i].transform.position.x - ((RoomScript) rooms[i].GetComponent(typeof(RoomScript))).getWidth() / 2);
				rroombot = (int) (rooms[i].transform.position.z - ((RoomScript) rooms[i].GetComponent(typeof(RoomScript))).getHeight() / 2);
				rroomright = (int) (rooms[i].transform.position.x + ((RoomScript) rooms[i].GetComponent(typeof(RoomScript))).getWidth() / 2);
				// Strict comparisons, so rectangles that only share an edge do not count as
				// overlapping.
				if (rleft < rroomright && rroomleft < rright && rbot < rroomtop && rroombot < rtop)
				{
					return false;
				}
			}
		}
		return true;
	}
	/// <summary>
	/// Writes the room type into every cell of the unpadded, rotated footprint, so later free-cell
	/// checks skip it.
	/// </summary>
	public virtual void markMapMatrix ()
	{
		int i = default(int);
		int j = default(int);
		int width = ((RoomScript) selectedroom.GetComponent(typeof(RoomScript))).getWidth();
		int height = ((RoomScript) selectedroom.GetComponent(typeof(RoomScript))).getHeight();
		if (selectedrotation % 180 == 90) { width = height; height = ((RoomScript) selectedroom.GetComponent(typeof(RoomScript))).getWidth(); }
		i = selectedx - width / 2;
		// Bounds are half-open and use integer halves; a width of 7 covers selectedx - 3 up to
		// selectedx + 2, six columns.
		for (; i < selectedx + width / 2; ++i)
		{
			j = selectedy - height / 2;
			for (; j < selectedy + height / 2; ++j)
			{
				mapmatrix[convert_X_World2MapMatrix(i, j), convert_Y_World2MapMatrix(i, j)] = ((RoomScript) selectedroom.GetComponent(typeof(RoomScript))).getRoomType();
			}
		}
	}
	/// <summary>
	/// Places a fixed catalog entry at a random spot and rotation, retrying by recursion until it
	/// fits or MAXTRIES consecutive failures are reached.
	/// </summary>
	public virtual void putRoom (int index)
	{
		selectedroom = roomcatalog[index];
		selectRoomPlace();
		selectRoomRotation();
		{
			if (checkRoomCollision())
			{
				Transform roomobj = Instantiate(selectedroom,new Vector3(selectedx,0,selectedy),Quaternion.Euler(0,selectedrotation,0)) as Transform;
				// Stored at roomcounter, the slot of the room being placed.
				rooms[roomcounter] = roomobj;
				markMapMatrix();
				tries = 0;
			}
			else
			{
				++tries;
				if (tries < MAXTRIES)
				{
					putRoom(index);
				}
				else
				{
					nrooms = 0;
					// Trims rooms to the rooms placed so far, so later code that uses rooms.Length
					// sees no empty slots.
					System.Array.Resize(ref rooms, roomcounter);
				}
			}
		}
	}
	/// <summary>
	/// Same retry scheme as putRoom(int), but a new catalog room is drawn on every attempt.
	/// </summary>
	public virtual void putRoom ()
	{
		selectRoom();
		selectRoomPlace();
		selectRoomRotation();
		{
			if (checkRoomCollision())
			{
				Transform roomobj = Instantiate(selectedroom,new Vector3(selectedx,0,selectedy),Quaternion.Euler(0,selectedrotation,0)) as Transform;
				rooms[roomcounter] = roomobj;
				markMapMatrix();
				tries = 0;
			}
			else
			{
				++tries;
				if (tries < MAXTRIES)
				{
					putRoom();
				}
				else
				{
					nrooms = 0;
					System.Array.Resize(ref rooms, roomcounter);
				}
			}
		}
	}
	public virtual void checkWalkability ()
	{
	}
	public virtual void generateCorridors ()
	{
	}
	public virtual void clearMapMatrix ()
	{
		// A new array starts all zeros, which marks every cell free.
		mapmatrix = new int[MAPSIZE,MAPSIZE];
	}
	/// <summary>
	/// Draws positions from 1 to MAPSIZE - 1 and recurses until one falls on a free cell with free
	/// neighbours.
	/// </summary>
	public virtual void generateBank ()
	{
		Vector3 vec = default(Vector3);
		vec.x = Random.Range(1,MAPSIZE);
		vec.z = Random.Range(1,MAPSIZE);
		{
			if (checkBoundaries(convert_X_World2MapMatrix((int)vec.x, (int)vec.z), convert_Y_World2MapMatrix((int)vec.x, (int)vec.z)))
			{
				generateBank();
			}
			else
			{
				Instantiate(bank,vec,Quaternion.Euler(0,270,0));
			}
		}
	}
	/// <summary>
	/// Same retry scheme as generateBank, for the level-exit portal.
	/// </summary>
	public virtual void generatePortal ()
	{
		Vector3 vec = default(Vector3);
		vec.x = Random.Range(1,MAPSIZE);
		vec.z = Random.Range(1,MAPSIZE);
		{
			if (checkBoundaries(convert_X_World2MapMatrix((int)vec.x, (int)vec.z), convert_Y_World2MapMatrix((int)vec.x, (int)vec.z)))
			{
				generatePortal();
			}
			else
			{
				Instantiate(newlevelportal,vec,Quaternion.identity);
			}
		}
	}
	public virtual void generatePlayerRespawnPosition ()
	{
		// Takes a random placed room and uses its first exit position, truncated to ints, as the
		// player respawn point.
		Transform[] exits = ((RoomScript) rooms[Random.Range(0,rooms.Length)].GetComponent(typeof(RoomScript))).getExitPositions();
		float respawnX = default(float);
		float respawnZ = default(float);
		respawnX = exits[0].transform.position.x;
		respawnZ = exits[0].transform.position.z;
		((GameManagerScript) GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript))).setRespawnPosition((int)respawnX, (int)respawnZ);
	}
	/// <summary>
	/// Places 4 to 9 spawners; a rejected spot decrements i, so the loop repeats until n free spots
	/// are found.
	/// </summary>
	public virtual void generateEnemySpawners ()
	{
	{
			int n = Random.Range(MINSPAWN,MAXSPAWN);
			int px = default(int);
			int pz = default(int);
			for (int i = 0; i < n; ++i)
			{
				px = Random.Range(2,MAPSIZE - 2);
				pz = Random.Range(2,MAPSIZE - 2);
				if (!checkBoundaries(convert_X_World2MapMatrix(px, pz), convert_Y_World2MapMatrix(px, pz)))
				{
					Transform spawnpointobj = Instantiate(spawnpoint,new Vector3(px,0,pz),Quaternion.identity) as Transform;
					spawnpointobj.transform.SetParent(transform);
					// Marking the cell stops later items from landing on or next to this spawner.
					mapmatrix[convert_X_World2MapMatrix(px, pz), convert_Y_World2MapMatrix(px, pz)] = ITEM_MARK;
				}
				else
				{
					--i;
				}
			}
		}
	}
	/// <summary>
	/// Returns true when the footprint lies within 1 to MAPSIZE - 1 and every scanned cell is 0.
	/// </summary>
	public virtual bool canPlaceItem (int posx, int posy, int width, int height)
	{
	{
			if (posx + width / 2 > MAPSIZE - 1)
			{
				return false;
			}
			else if (posy + height / 2 > MAPSIZE - 1)
			{
				return false;
			}
			else if (posx - width / 2 <= 0)
			{
				return false;
			}
			else if (posy - height / 2 <= 0)
			{
				return false;
			}
			int rpx = posx - width / 2;
			int rpz = posy - height / 2;
			// Scans width - 1 by height - 1 cells from the lower-left corner; an 8 by 8 item at
			// (50, 50) checks x 46..52 and z 46..52.
			for (int i = rpx; i < rpx + (width - 1); ++i)
			{
				for (int j = rpz; j < rpz + (height - 1); ++j)
				{
					if (mapmatrix[convert_X_World2MapMatrix(i, j), convert_Y_World2MapMatrix(i, j)] != 0)
					{
						return false;
					}
				}
			}
		}
		return true;
	}
	/// <summary>
	/// Marks exactly the cells that canPlaceItem scans, so both use the same footprint.
	/// </summary>
	public virtual void markItemPlace (int posx, int posy, int width, int height)
	{
		int i = default(int);
		int j = default(int);
		int rposx = posx - width / 2;
		int rposy = posy - height / 2;
		i = rposx;
		for (; i < rposx + (width - 1); ++i)
		{
			j = rposy;
			for (; j < rposy + (height - 1); ++j)
			{
				mapmatrix[convert_X_World2MapMatrix(i, j), convert_Y_World2MapMatrix(i, j)] = ITEM_MARK;
			}
		}
	}
	/// <summary>
	/// Stones need only their own cell to be 0 and do not mark it, so they can share cells with
	/// other stones and bushes.
	/// </summary>
	public virtual void generateEnvStones ()
	{
	{
			int n = Random.Range(75,200);
			int px = default(int);
			int pz = default(int);
			for (int i = 0; i < n; ++i)
			{
				px = Random.Range(2,MAPSIZE - 2);
				pz = Random.Range(2,MAPSIZE - 2);
				if (mapmatrix[convert_X_World2MapMatrix(px, pz), convert_Y_World2MapMatrix(px, pz)] == 0)
				{
					// The prefab cycles through the catalog by loop index.
					Transform itemobj = Instantiate(env_stonecatalog[i % env_stonecatalog.Length],new Vector3(px,0,pz),Quaternion.identity) as Transform;
					itemobj.transform.SetParent(transform);
				}
				else
				{
					// A rejected position lowers the target count, so fewer stones than first
					// drawn are placed.
					--n;
				}
			}
		}
	}
	/// <summary>
	/// Pipes take an 8 by 8 footprint, a random yaw and a 90 degree roll about z, and they mark
	/// their cells.
	/// </summary>
	public virtual void generateEnvPipes ()
	{
	{
			int px = default(int);
			int pz = default(int);
			int n = Random.Range(8,20);
			for (int i = 0; i < n; ++i)
			{
				px = Random.Range(2,MAPSIZE - 2);
				pz = Random.Range(2,MAPSIZE - 2);
				if (canPlaceItem(px, pz, 8, 8))
				{
					Transform itemobj = Instantiate(env_pipecatalog,new Vector3(px,0,pz),Quaternion.Euler(0,Random.Range(0f,360f),90)) as Transform;
					itemobj.transform.SetParent(transform);
					markItemPlace(px, pz, 8, 8);
				}
				else
				{
					--n;
				}
			}
		}
	}
	/// <summary>
	/// Geysers use a 2 by 2 footprint with a random yaw and mark their cells.
	/// </summary>
	public virtual void generateEnvGeisers ()
	{
	{
			int px = default(int);
			int pz = default(int);
			int n = Random.Range(8,20);
			for (int i = 0; i < n; ++i)
			{
				px = Random.Range(2,MAPSIZE - 2);
				pz = Random.Range(2,MAPSIZE - 2);
				if (canPlaceItem(px, pz, 2, 2))
				{
					Transform itemobj = Instantiate(env_geisercatalog,new Vector3(px,0,pz),Quaternion.Euler(0,Random.Range(0f,360f),0)) as Transform;
					itemobj.transform.SetParent(transform);
					markItemPlace(px, pz, 2, 2);
				}
				else
				{
					--n;
				}
			}
		}
	}
	/// <summary>
	/// Same scheme as the stones, with 50 to 299 attempts from the bush catalog.
	/// </summary>
	public virtual void generateEnvBushes ()
	{
	{
			int n = Random.Range(50,300);
			int px = default(int);
			int pz = default(int);
			for (int i = 0; i < n; ++i)
			{
				px = Random.Range(2,MAPSIZE - 2);
				pz = Random.Range(2,MAPSIZE - 2);
				if (mapmatrix[convert_X_World2MapMatrix(px, pz), convert_Y_World2MapMatrix(px, pz)] == 0)
				{
					Transform itemobj = Instantiate(env_bushcatalog[i % env_bushcatalog.Length],new Vector3(px,0,pz),Quaternion.identity) as Transform;
					itemobj.transform.SetParent(transform);
				}
				else
				{
					--n;
				}
			}
		}
	}
	/// <summary>
	/// Same scheme as the stones, but set 0.2 higher and tilted 45 degrees about x; generateMap
	/// does not call this.
	/// </summary>
	public virtual void generateEnvGrass ()
	{
	{
			int n = Random.Range(75,200);
			int px = default(int);
			int pz = default(int);
			for (int i = 0; i < n; ++i)
			{
				px = Random.Range(2,MAPSIZE - 2);
				pz = Random.Range(2,MAPSIZE - 2);
				if (mapmatrix[convert_X_World2MapMatrix(px, pz), convert_Y_World2MapMatrix(px, pz)] == 0)
				{
					Transform itemobj = Instantiate(env_grasscatalog[i % env_grasscatalog.Length],new Vector3(px,0.2f,pz),Quaternion.Euler(45,0,0)) as Transform;
					itemobj.transform.SetParent(transform);
				}
				else
				{
					--n;
				}
			}
		}
	}
	/// <summary>
	/// Places 10 to 29 barrels, each tipped 270 degrees about x, with the same retry-until-free
	/// loop as the spawners.
	/// </summary>
	public virtual void generateExplosiveBarrels ()
	{
	{
			int n = Random.Range(MINEBARREL,MAXEBARREL);
			int px = default(int);
			int pz = default(int);
			for (int i = 0; i < n; ++i)
			{
				px = Random.Range(2,MAPSIZE - 2);
				pz = Random.Range(2,MAPSIZE - 2);
				if (!checkBoundaries(convert_X_World2MapMatrix(px, pz), convert_Y_World2MapMatrix(px, pz)))
				{
					Transform itemobj = Instantiate(explosivebarrel,new Vector3(px,0,pz),Quaternion.Euler(270,0,0)) as Transform;
					mapmatrix[convert_X_World2MapMatrix(px, pz), convert_Y_World2MapMatrix(px, pz)] = ITEM_MARK;
					itemobj.transform.SetParent(transform);
				}
				else
				{
					--i;
				}
			}
		}
	}
	/// <summary>
	/// MINPORTAL keeps its default of 0, so 0 to 6 portal pairs are made.
	/// </summary>
	public virtual void generateMapPortals ()
	{
	{
			int n = Random.Range(MINPORTAL,MAXPORTAL);
			int px = default(int);
			int pz = default(int);
			int signalpx = default(int);
			int signalpz = default(int);
			for (int i = 0; i < n; ++i)
			{
				px = Random.Range(2,MAPSIZE - 2);
				pz = Random.Range(2,MAPSIZE - 2);
				signalpx = Random.Range(2,MAPSIZE - 2);
				signalpz = Random.Range(2,MAPSIZE - 2);
				// Both the portal cell and its destination cell must pass the free-cell test, but
				// only the portal cell is marked afterwards.
				if (!checkBoundaries(convert_X_World2MapMatrix(px, pz), convert_Y_World2MapMatrix(px, pz)) && !checkBoundaries(convert_X_World2MapMatrix(signalpx, signalpz), convert_Y_World2MapMatrix(signalpx, signalpz)))
				{
					Transform itemobj = Instantiate(portal,new Vector3(px,0,pz),Quaternion.identity) as Transform;
					mapmatrix[convert_X_World2MapMatrix(px, pz), convert_Y_World2MapMatrix(px, pz)] = ITEM_MARK;
					((PortalScript) itemobj.GetComponentInChildren(typeof(PortalScript))).setDestinationPosition(signalpx, signalpz);
					itemobj.transform.SetParent(transform);
				}
				else
				{
					--i;
				}
			}
		}
	}
	/// <summary>
	/// Places 5 to 14 power-ups, each chosen at random from the catalog, with the same
	/// retry-until-free loop.
	/// </summary>
	public virtual void generatePowerUps ()
	{
	{
			int n = Random.Range(MINPOWERUPS,MAXPOWERUPS);
			int px = default(int);
			int pz = default(int);
			for (int i = 0; i < n; ++i)
			{
				px = Random.Range(2,MAPSIZE - 2);
				pz = Random.Range(2,MAPSIZE - 2);
				if (!checkBoundaries(convert_X_World2MapMatrix(px, pz), convert_Y_World2MapMatrix(px, pz)))
				{
					Transform itemobj = Instantiate(powerup_catalog[Random.Range(0,powerup_catalog.Length)],new Vector3(px,0,pz),Quaternion.identity) as Transform;
					itemobj.transform.SetParent(transform);
					mapmatrix[convert_X_World2MapMatrix(px, pz), convert_Y_World2MapMatrix(px, pz)] = ITEM_MARK;
				}
				else
				{
					--i;
				}
			}
		}
	}
	/// <summary>
	/// Places 2 to 4 nitrogen points with the same retry-until-free loop.
	/// </summary>
	public virtual void generateNitrogenPoints ()
	{
	{
			int n = Random.Range(MINNITROGEN,MAXNITROGEN);
			int px = default(int);
			int pz = default(int);
			for (int i = 0; i < n; ++i)
			{
				px = Random.Range(2,MAPSIZE - 2);
				pz = Random.Range(2,MAPSIZE - 2);
				if (!checkBoundaries(convert_X_World2MapMatrix(px, pz), convert_Y_World2MapMatrix(px, pz)))
				{
					Transform itemobj = Instantiate(nitrogenpoint,new Vector3(px,0,pz),Quaternion.identity) as Transform;
					itemobj.transform.SetParent(transform);
					mapmatrix[convert_X_World2MapMatrix(px, pz), convert_Y_World2MapMatrix(px, pz)] = ITEM_MARK;
				}
				else
				{
					--i;
				}
			}
		}
	}
	/// <summary>
	/// Unity calls Start once, so a new map is generated each time this component starts.
	/// </summary>
	public virtual void Start ()
	{
		generateMap();
	}
	public virtual void Update ()
	{
	}
	public virtual void Main ()
	{
	}
}
