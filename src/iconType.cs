/*
 * Tile choices for the editor palette: wall is 0, ship is 1.
 */
using System;

[System.Serializable]
public enum iconType {wall, ship};
