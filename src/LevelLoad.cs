/*
 * Builds the playing field at start-up from a text level file and publishes the grid into
 * Manager's static fields for path finding. The file's lines are a header, a sizes line, one
 * character per tile, and one rotation character per tile. Wall codes get a material and are
 * parented under this object; other codes spawn object prefabs. Start also fills Manager.dir with
 * the eight neighbour offsets that FindPath relies on.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LevelLoad : UnityEngine.MonoBehaviour
{
    public UnityEngine.TextAsset levelData;

    public UnityEngine.Transform wallPrefab;

    public UnityEngine.Material[] wallMaterials;

    public UnityEngine.Transform[] objectPrefabs;

    public LevelLoad()
    {
    }

    public virtual void Start()
    {
        Screen.showCursor = false;
        UnityEngine.Transform levelHolder = ((UnityEngine.Component)this).transform;
        // "\n"[0] is the newline character, so the file is split into lines.
        string[] mapData = this.levelData.text.Split(new[] { "\n"[0] });
        // A file without the expected header loads nothing and leaves Manager's arrays unset.
        if (mapData[0] != "2DShooter level file")
            return;
        string[] sizes = mapData[1].Split(new[] { ","[0] });
        // Row width is the first size plus twice the third; tile index i then maps to column i % w
        // and row i / w.
        Manager.w = UnityBuiltins.parseInt(sizes[0]) + UnityBuiltins.parseInt(sizes[2]) * 2;
        int level = mapData[2].Length;
        Manager.levelBase = new int[level];
        Manager.level = new int[level];
        Manager.levelLoc = new int[level];
        // Wall and space are set to the cell count and one less, so both rank above FindPath's
        // distance labels, with wall the highest.
        Manager.wall = level;
        Manager.space = level - 1;
        // Tile size is the wall mesh's width along x, truncated to an integer by unboxing; tile
        // positions and MapPosition both depend on it.
        Manager.tileSize = RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(this.wallPrefab.GetComponent(typeof(UnityEngine.MeshFilter)), "sharedMesh"), "bounds"), "size"), "x"));
        Manager.tHalf = Manager.tileSize / 2;
        for (int index = 0; index < level; index++)
        {
            // Characters are offset by 32, so a space character means an empty cell. Codes 1 to
            // wallMaterials.Length are walls; higher codes are objects, which count as open space
            // for path finding.
            int tileData = Convert.ToInt32(mapData[2][index]) - 32;
            if (tileData >= 1 && tileData <= this.wallMaterials.Length)
            {
                Manager.levelBase[RuntimeServices.NormalizeArrayIndex(Manager.levelBase, index)] = Manager.wall;
            }
            else
            {
                Manager.levelBase[RuntimeServices.NormalizeArrayIndex(Manager.levelBase, index)] = Manager.space;
            }
            if (tileData > 0)
            {
                int rotData = Convert.ToInt32(mapData[3][index]) - 32;
                UnityEngine.Transform tileInstance;
                if (tileData >= 1 && tileData <= this.wallMaterials.Length)
                {
                    tileInstance = (UnityEngine.Transform)UnityEngine.Object.Instantiate(this.wallPrefab);
                    ((UnityEngine.Component)tileInstance).renderer.material = this.wallMaterials[RuntimeServices.NormalizeArrayIndex(this.wallMaterials, tileData - 1)];
                    tileInstance.parent = levelHolder;
                }
                else
                {
                    // Object codes follow the wall codes; with 3 wall materials, code 4 picks
                    // objectPrefabs[0].
                    tileInstance = (UnityEngine.Transform)UnityEngine.Object.Instantiate(this.objectPrefabs[RuntimeServices.NormalizeArrayIndex(this.objectPrefabs, tileData - this.wallMaterials.Length - 1)]);
                }
                tileInstance.Rotate(UnityEngine.Vector3.up * rotData * 90);
                // For example, w = 10, tileSize 4 and index 23 give column 3 and row 2, so the
                // position is (12, 0, -8); rows run toward negative z.
                tileInstance.position = new UnityEngine.Vector3(index % Manager.w * Manager.tileSize, 0, -index / Manager.w * Manager.tileSize);
            }
        }
        Manager.dir = new int[8];
        // The first four offsets are right, left, next row and previous row; the last four are
        // diagonals, used only when Manager allows diagonals.
        Manager.dir[0] = 1;
        Manager.dir[1] = -1;
        Manager.dir[2] = Manager.w;
        Manager.dir[3] = Manager.w * -1;
        Manager.dir[4] = Manager.w + 1;
        Manager.dir[5] = Manager.w - 1;
        Manager.dir[6] = Manager.w * -1 + 1;
        Manager.dir[7] = Manager.w * -1 - 1;
    }

    public virtual void Main()
    {
    }
}
