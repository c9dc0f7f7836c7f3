/*
 * Holds one grid cell's x, z, array index and out-of-bounds flag.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class Info
{
    public int x;

    public int z;

    public int index;

    public bool outOfBounds;

    public Info()
    {
    }
}
