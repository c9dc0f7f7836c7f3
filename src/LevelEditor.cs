/*
 * A Unity grid editor keeps the level as a flat array of cell values, stored row by row with
 * levelWidth cells per row and walled borders all round, and shows each non-empty cell as one
 * instantiated tile named "x.z". Start builds the grid, either fresh with filled borders or from
 * the saved text file. Update moves, zooms and clamps the camera and turns mouse presses into Make
 * or Erase. Values 1 to wallTilesNum are walls whose material and rotation depend on which of the
 * four neighbours are walls, so any wall change also reshapes its neighbours. Saving writes the
 * grid to a text file, and loading sets a static flag and reloads the scene so the next Start
 * reads that file.
 */
using System;
using System.IO;
using UnityEngine;
using Boo.Lang;


[System.Serializable]
public class LevelEditor : MonoBehaviour
{
    //Public variables
    public GameObject tilePrefab;
    public Material[] tileMaterials;
    /// <summary>
    /// The ship's cell value is shipMaterial + 1 and its material index is shipMaterial; with 8
    /// this is 9, the same as iconType.ship (1) plus wallTilesNum (8) in Make.
    /// </summary>
    public int shipMaterial = 8;
    public float scrollSpeed = 100;
    public float zoomSpeed = 80;
    public float dragSpeed = 7;
    public int scrollArea = 12;
    public int topBorder = 3;
    public int sideBorder = 4;
    public int levelSizeW = 20;
    public int levelSizeL = 20;
    
    //Not normally shown on editor inspector
    public static int setSizeW;
    public static int setSizeL;
    private int tileSize;
    /// <summary>
    /// Full grid size with both borders, e.g. 20 + 2 * 4 = 28 columns.
    /// </summary>
    public static int levelWidth;
    public static int levelLength;
    private int totalSize;
    /// <summary>
    /// 0 is empty, 1 to wallTilesNum are walls, and higher values are whichTile + wallTilesNum;
    /// cell (x, z) is at x + z * levelWidth.
    /// </summary>
    private int[] tileData;    //level cells
    /// <summary>
    /// Quarter turns about the vertical axis.
    /// </summary>
    private int[] rotations; //tile orientation
    
    private Transform myTransform;
    private Camera myCam;
    private int tHalf;
    private int wallTilesNum = 8; //number of wall types (for drawing)
    private bool shipPlaced = false;
    private bool windowClicked = false;
    private string tileLine;
    private string rotationLine;
    
    //For recognizing types of tiles from obstruction
    private int[] tileTypes = new int[] {1,2,2,3,2,4,4,5, 2,4,4,5,3,5,5,6}; //-> wall tiles
    private int[] tileRotate = new int[] {0,0,2,0,1,1,2,0, 3,0,3,2,1,3,1,0}; //-> wall rotation

    void Start()
    {
        myTransform = transform;
        myCam = camera;

        // On the first scene load the inspector sizes are stored; after a reload the stored sizes
        // replace the reset inspector values.
        if (firstRun)
        {
            firstRun = false;
            setSizeW = levelSizeW;
            setSizeL = levelSizeL;
        }
        else
        {
            levelSizeW = setSizeW;
            levelSizeL = setSizeL;
        }

        // ReadFile has to run before the sizes below are derived, because it overwrites the size
        // and border fields.
        if (loadLevel) ReadFile();


        levelWidth = levelSizeW + (sideBorder * 2);
        levelLength = levelSizeL + (topBorder * 2);

        EditorGUI.levelSizeWString = levelSizeW +"";
        EditorGUI.levelSizeLString = levelSizeL + "";

        totalSize = levelLength * levelWidth;
        

        // On a failed check Start stops here, before the grid is allocated or any tile is made.
        if (topBorder < 2 || sideBorder < 2)
        {
            Alert("Borders must be > 1!");
            return;
        }

        if (levelSizeW < 2 || levelSizeL < 2)
        {
            Alert("Level size must be > 1!");
            return;
        }

        // Only sizes that passed the checks are kept for the next reload.
        setSizeW = levelSizeW;
        setSizeL = levelSizeL;

        // Cell spacing in world units is the prefab mesh width rounded to an int; tHalf is half of
        // it, e.g. 10 gives 5.
        tileSize = Convert.ToInt32(tilePrefab.GetComponent<MeshFilter>().sharedMesh.bounds.size.x);
        tHalf = tileSize / 2;
        tileData = new int[totalSize];
        rotations = new int[totalSize];

        if (loadLevel)
        {
            for(int i=0; i<totalSize; i  ++)
            {
                // Each cell is stored as one char offset by 32, so code 33 reads back as tile 1.
                // ReadFile has checked that both lines hold totalSize cells.
                tileData[i] = Convert.ToInt32(tileLine[i]) - 32;
                rotations[i] = Convert.ToInt32(rotationLine[i]) - 32;
                if (tileData[i] == shipMaterial + 1) shipPlaced = true;
            }
        }
        else
        {
            // Fills the top border rows and mirrors each cell from the end for the bottom rows,
            // e.g. width 28 and topBorder 3 set cells 0-83 and, of 728, cells 644-727.
            for (int i = 0; i < (levelWidth * topBorder); i++)
            {
                tileData[i] = tileData[(levelWidth * levelLength) - (i + 1)] = 1;
            }

            // Sets the side border columns c and levelWidth - 1 - c on every row between the top
            // and bottom borders.
            for (int r = topBorder; r < levelLength - topBorder; r++)
            {
                int rLevel = r * levelWidth;
                for (int c = 0; c < sideBorder; c++)
                {
                    tileData[rLevel + c] = tileData[rLevel + (levelWidth - 1) - c] = 1;
                }
            }
        }


        for (int i = 0; i < totalSize; i++)
        {
            if (tileData == null) return;
            // Column is i % levelWidth and row is i / levelWidth.
            if (tileData[i] != 0) PutTile(i % levelWidth, i / levelWidth, i);
        }

        if (!loadLevel)
        {
            // A fresh grid holds every wall as plain tile 1, so this pass shapes each wall from
            // the innermost border ring inward. Starting one cell inside the outer edge, with
            // borders of at least 2, keeps c ± 1 within the same row.
            for (int r = topBorder - 1; r < levelLength - (topBorder - 1); r++)
                for (int c = sideBorder - 1; c < levelWidth - (sideBorder - 1); c++)
                    if (CheckWallCell((r * levelWidth) + c)) CheckWallCells(c, r, (r * levelWidth) + c);
        }
        // Cleared so a later reload builds a fresh level unless LoadData sets it again.
        loadLevel = false;
    }

    /// <summary>
    /// Statics survive Application.LoadLevel, which lets the reloaded editor know it should read
    /// the file.
    /// </summary>
    public static bool firstRun = true;
    public static bool loadLevel = false;

    // Update is called once per frame
    void Update()
    {
        // Translate moves in the camera's local space, while the clamp below works on world x and
        // z.
        float mPosX = Input.mousePosition.x;
        float mPosY = Input.mousePosition.y;

        //scrolling
        if (mPosX < scrollArea) myTransform.Translate(Vector3.right * (scrollSpeed * -1) * Time.deltaTime);
        if (mPosX >= Screen.width - scrollArea) myTransform.Translate(Vector3.right * scrollSpeed * Time.deltaTime);
        if (mPosY < scrollArea) myTransform.Translate(Vector3.up * (scrollSpeed * -1) * Time.deltaTime);
        if (mPosY >= Screen.height - scrollArea) myTransform.Translate(Vector3.up * scrollSpeed * Time.deltaTime);

        //wasd keys
        myTransform.Translate(new Vector3(Input.GetAxis("EditorHorizontal") * scrollSpeed * Time.deltaTime, Input.GetAxis("EditorVertical") * scrollSpeed * Time.deltaTime, 0));

        //dragging
        if (Input.GetKey("left alt") || Input.GetKey("right alt") || Input.GetMouseButton(2))
            myTransform.Translate(-new Vector3(Input.GetAxis("Mouse X") * dragSpeed, Input.GetAxis("Mouse Y") * dragSpeed, 0));

        
        //zooming
        camera.orthographicSize += Input.GetAxis("EditorScrollwheel") * zoomSpeed * Time.deltaTime;
        camera.orthographicSize += Input.GetAxis("EditorZoom") * zoomSpeed * Time.deltaTime;
            
        
        //clamps camera position within level
        myTransform.position = new Vector3(Mathf.Clamp(myTransform.position.x, (sideBorder * tileSize) - tHalf, (levelWidth * tileSize) - ((sideBorder * tileSize) + tHalf)), 
                                           myTransform.position.y, Mathf.Clamp(myTransform.position.z, ((levelLength * -1) * tileSize) + ((topBorder * tileSize) + tHalf), (topBorder * -1) * tileSize + tHalf));

        // Limits the orthographic size to between 10 and 200.
        camera.orthographicSize = Mathf.Clamp(camera.orthographicSize, 10, 200);
        
        

        // GUI rects measure y from the top of the screen, but Input.mousePosition measures it from
        // the bottom.
        Vector2 mPos = new Vector2(mPosX, (Screen.height - mPosY));

        // A left press that starts over an editor panel, or over the alert while it is shown,
        // blocks drawing until the button is released.
        if (Input.GetMouseButtonDown(0))
            if (EditorGUI.iconZone.Contains(mPos) || EditorGUI.levelZone.Contains(mPos) || (EditorGUI.alertZone.Contains(mPos) && EditorGUI.alert)) windowClicked = true;
        if (Input.GetMouseButtonUp(0)) windowClicked = false;
         
        if (!windowClicked)
        {
            //make tile
            if (Input.GetMouseButton(0))
                if (!Input.GetKey("left ctrl") && !Input.GetKey("right ctrl")) Make((int)Input.mousePosition.x, (int)Input.mousePosition.y);

            //erase tile
            if (Input.GetMouseButton(1) || ((Input.GetKey("left ctrl") || Input.GetKey("right ctrl")) && Input.GetMouseButton(0))) Erase((int)mPosX, (int)mPosY);
        }

    }

    public void Make(int mPosX, int mPosY)
    {
        Info loc = GetLocation(mPosX, mPosY);

        if (loc.outOfBounds) return;

        int index = loc.index;
        if (EditorGUI.whichTile == (int)iconType.wall)
        {
            // An existing wall is left alone, so dragging over walls does not pick their random
            // variants again.
            if (CheckWallCell(index)) return;

            //make a wall tile
            EraseAndSet(loc.x, loc.z, index, 1);

            // The new cell already holds 1, so the neighbours count it as a wall; the cell's own
            // shape is then worked out from them.
            CheckSurroundingWallCells(loc.x, loc.z, index);
            CheckWallCells(loc.x, loc.z, index);
            
        }
        else //if ship or platform
        {
            // Any choice other than wall gives the cell value whichTile + wallTilesNum.
            int thisTile = EditorGUI.whichTile + wallTilesNum;
            if (tileData[index] == thisTile) return; //ignore if this tile already exists

            // Only one ship may exist; DeleteTile clears the flag when the ship's cell is emptied.
            if (EditorGUI.whichTile == (int)iconType.ship && shipPlaced) return;

            EraseAndSet(loc.x, loc.z, index, thisTile);         
        }
     }

    public void Erase(int mPosX, int mPosY)
    {
        Info loc = GetLocation(mPosX, mPosY);

        if (tileData[loc.index] == 0 || loc.outOfBounds) return;
        
        DeleteTile(loc.x, loc.z, loc.index);
    }

    public void EraseAndSet(int x, int z, int index, int thisTile)
    {
        if (index < 0 || index >= tileData.Length) return;

        // Deleting first removes the old object and reshapes neighbouring walls around the now
        // empty cell.
        if (tileData[index] != 0) DeleteTile(x, z, index);

        tileData[index] = thisTile;
        PutTile(x, z, index);

        //set ship flag to true
        if (EditorGUI.whichTile == (int)iconType.ship) shipPlaced = true; 
    }

    public void DeleteTile(int x, int z, int index)
    {
        if (index < 0 || index >= tileData.Length) return;
        if (tileData[index] == shipMaterial + 1) shipPlaced = false;
        
        tileData[index] = rotations[index] = 0;

        CheckSurroundingWallCells(x, z, index);

        // Tiles are found by their "x.z" name, which must match the one PutTile gives.
        // The name is freed at once: Destroy waits for the end of the frame, and a tile put in
        // this cell meanwhile must be the one that is found.
        GameObject tileToDelete = GameObject.Find(x + "." + z);
        if (tileToDelete) { tileToDelete.name = ""; Destroy(tileToDelete); }
    }

    public void PutTile(int x, int z, int index)
    {
        // tileData[index] must already hold a non-zero value, because the material index is that
        // value minus 1.
        if (index < 0 || index >= tileData.Length) return;

        GameObject tileIns = (GameObject)(Instantiate(tilePrefab));
        tileIns.name = x + "." + z;
        tileIns.transform.Rotate(Vector3.up * rotations[index] * 90);
        tileIns.transform.position = new Vector3(x * tileSize, 0, (z * -1) * tileSize);
        tileIns.renderer.material = tileMaterials[tileData[index] - 1];
    }

    public void CheckSurroundingWallCells(int x, int z, int index)
    {
        CheckWallCells(x, z - 1, index - levelWidth); //top
        CheckWallCells(x, z + 1, index + levelWidth); //bottom
        CheckWallCells(x + 1, z, index + 1); //right
        CheckWallCells(x - 1, z, index - 1); //left
    }

    public void CheckWallCells(int x, int z, int index)
    {
        // Non-walls are skipped, so this can be called on any neighbour. Example: a wall with
        // walls only above and to the left gets mask 2 + 4 = 6, tile 4 and rotation 2.
        if (!CheckWallCell(index)) return;

        int thisOb = 0;
        if (!CheckWallCell(index - levelWidth)) thisOb += 1;
        if (!CheckWallCell(index + levelWidth)) thisOb += 2;
        if (!CheckWallCell(index + 1)) thisOb += 4;
        if (!CheckWallCell(index - 1)) thisOb += 8;

        int wallTile = tileTypes[thisOb];
        // Tiles 2 and 3 get a 50% chance of the variant 7 or 8, which are still within the wall
        // range.
        if (wallTile == 2 || wallTile == 3)
            if (UnityEngine.Random.value < .5f) wallTile += 5;


        tileData[index] = wallTile;
        rotations[index] = tileRotate[thisOb];

        ChangeWallTile(x, z, index);

    }


    public bool CheckWallCell(int index)
    {
        // Cells outside the array count as open.
        if (index < 0 || index >= tileData.Length) return false;

        if (tileData[index] >= 1 && tileData[index] <= wallTilesNum) return true;

        return false;
    }

    public void ChangeWallTile(int x, int z, int index)
    {
        GameObject tileToChange = GameObject.Find(x + "." + z);
        if (tileToChange)
        {
            tileToChange.renderer.material = tileMaterials[tileData[index] - 1];
            // Absolute angles replace the old orientation instead of adding to it, as Rotate
            // would.
            tileToChange.transform.eulerAngles = new Vector3(0, rotations[index] * 90, 0);
        }
    }

    public Info GetLocation(int mPosX, int mPosY)
    {
        Info mInfo = new Info();
        // Example: tileSize 10 and a hit at x 23, z -37 give mx (28 / 10) = 2 and mz -(int)(-4.2)
        // = 4, the cell centred at (20, -40).
        Vector3 hit = camera.ScreenToWorldPoint(new Vector3(mPosX, mPosY, camera.nearClipPlane));

        int mx = (int)((hit.x + tHalf) / tileSize);
        int mz = (int)((hit.z - tHalf) / tileSize) * -1;

        // Only inner cells can be edited; out-of-bounds results carry no coordinates.
        if (mx < sideBorder || mx > levelWidth - sideBorder - 1 || mz < topBorder || mz > levelLength - topBorder - 1)
        {
            mInfo.outOfBounds = true;
            return mInfo;
        }

        mInfo.x = mx;
        mInfo.z = mz;
        mInfo.index = mx + (mz * levelWidth);
        mInfo.outOfBounds = false;

        return mInfo;
    }

    public void SaveData()
    {
        try
        {
            System.IO.StreamWriter file = new System.IO.StreamWriter("level01.txt");

            file.WriteLine("2DShooter level file");
            // The header and the inner sizes with their borders are enough for ReadFile to work
            // out the cell count.
            file.WriteLine(string.Format("{0},{1},{2},{3}", levelSizeW, levelSizeL, sideBorder, topBorder));
            // Each value is written as one char offset by 32, e.g. the ship value 9 becomes ')'.
            for (int i = 0; i < totalSize; i++) file.Write(Convert.ToChar(tileData[i] + 32));
            file.WriteLine();
            for (int i = 0; i < totalSize; i++) file.Write(Convert.ToChar(rotations[i] + 32));
            file.WriteLine();
            
            file.Close();
        }
        catch (Exception)
        {
            Alert("Saving failed!");
            return;
        }
        Alert("File saved");
    }

    public void LoadData()
    {
        loadLevel = true;
        // The reloaded scene's Start calls ReadFile because loadLevel is static and stays set
        // across the reload.
        Application.LoadLevel(0);
    }

    public void ReadFile()
    {
        try
        {
            using System.IO.StreamReader file = new System.IO.StreamReader("level01.txt");

            string line = file.ReadLine();
            if (line != "2DShooter level file") throw new Exception("Not a level file");
            line = file.ReadLine();
            // ","[0] is the char ',' passed to Split.
            string[] values = line.Split(","[0]);
            if (values.Length != 4) throw new Exception("Invalid data");

            levelSizeW = int.Parse(values[0]);
            levelSizeL = int.Parse(values[1]);
            sideBorder = int.Parse(values[2]);
            topBorder = int.Parse(values[3]);


            tileLine = file.ReadLine(); 
            rotationLine = file.ReadLine();
            // Each grid line holds a character for every cell, the borders included.
            int cells = (levelSizeW + sideBorder * 2) * (levelSizeL + topBorder * 2);
            if (tileLine == null || rotationLine == null || tileLine.Length < cells || rotationLine.Length < cells) throw new Exception("Invalid data");
            
        }
        catch (Exception)
        {
            // Start then builds a fresh level, and later reloads do not try the file again.
            loadLevel = false;
            Alert("Loading failed!");
            return;
        }
        Alert("File loaded");
    }
    
    public void Alert(string alertString)
    {
        // Only sets EditorGUI's alert flag and text; callers return on their own.
        EditorGUI.alert = true;
        EditorGUI.alertString = alertString;
    }
}
