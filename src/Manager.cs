/*
 * Holds the level grid shared by the game and steers units across it with a breadth-first search.
 * LevelLoad fills the static grid fields. FindPath copies levelBase into level, floods distance
 * labels outward from the target, then returns the world position of a neighbouring cell nearest
 * the target. Manager.use exposes the instance, which also respawns the ship after a delay and
 * reloads the scene on the Reset button.
 */
using System;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Manager : UnityEngine.MonoBehaviour
{
    public static UnityEngine.GameObject previousPoint;

    public static UnityEngine.Vector3 startPosition;

    public UnityEngine.Transform shipPrefab;

    public bool allowDiagonals;

    public static int tileSize;

    public static int tHalf;

    public static int w;

    public static int[] levelBase;

    public static int[] level;

    public static int[] levelLoc;

    public static int[] dir;

    private int[] cells;

    public static int space;

    public static int wall;

    /// <summary>
    /// Set in Awake, so callers must not use it before this component has woken.
    /// </summary>
    public static Manager use;

    public Manager()
    {
        this.allowDiagonals = true;
    }

    public virtual void Awake()
    {
        Manager.use = this;
        this.cells = new int[8];
    }

    public virtual System.Collections.IEnumerator MakeNewShip(float delay)
    {
        // Run with StartCoroutine; the ship appears at startPosition after delay seconds.
        yield return new WaitForSeconds(delay);
        UnityEngine.Object.Instantiate(this.shipPrefab, Manager.startPosition, UnityEngine.Quaternion.identity);
        yield break;
    }

    public virtual void Update()
    {
        if (UnityEngine.Input.GetButtonDown("Reset"))
            UnityEngine.Application.LoadLevel(0);
    }

    public virtual int MapPosition(UnityEngine.Vector3 objectWorldPos)
    {
        // Adding tHalf rounds to the nearest tile, since tiles are centered on multiples of
        // tileSize. For example, with tileSize 4, tHalf 2 and w 10, position (13, 0, -9) gives x =
        // 15 / 4 = 3 and z = 11 / 4 = 2, so index 23.
        int x = (int)((objectWorldPos.x + Manager.tHalf) / Manager.tileSize);
        int z = (int)((objectWorldPos.z - Manager.tHalf) * -1 / Manager.tileSize);
        return z * Manager.w + x;
    }

    public virtual UnityEngine.Vector3 FindPath(UnityEngine.Vector3 objectWorldPos, UnityEngine.Vector3 targetWorldPos)
    {
        int from = this.MapPosition(objectWorldPos);
        int goal = this.MapPosition(targetWorldPos);
        // The working copy is reset on each call, because the search overwrites open cells with
        // distances.
        for (int li = 0; li < Manager.level.Length; ++li)
        {
            Manager.level[RuntimeServices.NormalizeArrayIndex(Manager.level, li)] = Manager.levelBase[RuntimeServices.NormalizeArrayIndex(Manager.levelBase, li)];
        }
        int start = 0;
        int end = 0;
        // levelLoc works as a queue between start and end. Each open cell is enqueued at most
        // once, because a labelled cell no longer equals space, so the queue never outgrows the
        // cell count.
        Manager.levelLoc[0] = goal;
        Manager.level[RuntimeServices.NormalizeArrayIndex(Manager.level, goal)] = 1;
        int check = -1;
        // Stops as soon as the mover's own cell is dequeued, or when the queue empties without
        // reaching it.
        while (check != from && start <= end)
        {
            check = Manager.levelLoc[RuntimeServices.NormalizeArrayIndex(Manager.levelLoc, start++)];
            int num = Manager.level[RuntimeServices.NormalizeArrayIndex(Manager.level, check)] + 1;
            // The flood spreads only in the four orthogonal directions; each newly reached cell
            // gets its parent's label plus one.
            if (Manager.level[RuntimeServices.NormalizeArrayIndex(Manager.level, check + 1)] == Manager.space)
            {
                Manager.level[RuntimeServices.NormalizeArrayIndex(Manager.level, check + 1)] = num;
                Manager.levelLoc[RuntimeServices.NormalizeArrayIndex(Manager.levelLoc, ++end)] = check + 1;
            }
            if (Manager.level[RuntimeServices.NormalizeArrayIndex(Manager.level, check - 1)] == Manager.space)
            {
                Manager.level[RuntimeServices.NormalizeArrayIndex(Manager.level, check - 1)] = num;
                Manager.levelLoc[RuntimeServices.NormalizeArrayIndex(Manager.levelLoc, ++end)] = check - 1;
            }
            if (Manager.level[RuntimeServices.NormalizeArrayIndex(Manager.level, check + Manager.w)] == Manager.space)
            {
                Manager.level[RuntimeServices.NormalizeArrayIndex(Manager.level, check + Manager.w)] = num;
                Manager.levelLoc[RuntimeServices.NormalizeArrayIndex(Manager.levelLoc, ++end)] = check + Manager.w;
            }
            if (Manager.level[RuntimeServices.NormalizeArrayIndex(Manager.level, check - Manager.w)] == Manager.space)
            {
                Manager.level[RuntimeServices.NormalizeArrayIndex(Manager.level, check - Manager.w)] = num;
                Manager.levelLoc[RuntimeServices.NormalizeArrayIndex(Manager.levelLoc, ++end)] = check - Manager.w;
            }
        }
        int adjacency;
        if (this.allowDiagonals)
            adjacency = 8;
        else
            adjacency = 4;
        // Starting from wall, the lowest label among the neighbours wins; an unreached open cell
        // (space) still beats a wall.
        int best = Manager.wall;
        for (int di = 0; di < adjacency; ++di)
        {
            if (Manager.level[RuntimeServices.NormalizeArrayIndex(Manager.level, from + Manager.dir[RuntimeServices.NormalizeArrayIndex(Manager.dir, di)])] < best)
            {
                best = Manager.level[RuntimeServices.NormalizeArrayIndex(Manager.level, from + Manager.dir[RuntimeServices.NormalizeArrayIndex(Manager.dir, di)])];
            }
        }
        int cellCount = 0;
        // Every neighbour tied for the best value is collected, so one can be picked at random
        // among equal choices.
        for (int di = 0; di < adjacency; ++di)
        {
            if (Manager.level[RuntimeServices.NormalizeArrayIndex(Manager.level, from + Manager.dir[RuntimeServices.NormalizeArrayIndex(Manager.dir, di)])] == best)
            {
                this.cells[RuntimeServices.NormalizeArrayIndex(this.cells, cellCount++)] = from + Manager.dir[RuntimeServices.NormalizeArrayIndex(Manager.dir, di)];
            }
        }
        // Random.Range with integer bounds excludes the upper bound, so the index stays below
        // cellCount.
        int closest = this.cells[RuntimeServices.NormalizeArrayIndex(this.cells, UnityEngine.Random.Range(0, cellCount))];
        // Converts back with the same layout LevelLoad uses, giving the tile's center in world
        // space.
        return new UnityEngine.Vector3(closest % Manager.w * Manager.tileSize, 0, -closest / Manager.w * Manager.tileSize);
    }

    public virtual void Main()
    {
    }
}
