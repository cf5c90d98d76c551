/*
 * Keeps a gridX by gridY grid of cell types on the XZ plane, starting at the object's position,
 * plus lists of shelter and water cells. It converts between world positions, grid coordinates and
 * flat cell indices. Awake calls CreateOrLoad, which sizes the grid from the JSON asset when one
 * is set, moves the object to the offset, and resets every cell to walkable. It then marks blocked
 * and grass cells and adds shelters and waters. Cells are read as gridInfo[y][x], while flat
 * indices run column by column: index = x * gridY + y. The class is marked for calls from Lua.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using XLua;

/// <summary>
/// Cell values kept in MapInfo.gridInfo.
/// </summary>
public class MapGridType {
    public const int Walk_Able = 0;
    public const int Grass = 1;
    public const int Walk_Unable = 2;
}

[LuaCallCSharp]
public class MapInfo : MonoBehaviour {
    public int gridX = 3;
    public int gridY = 3;
    public float gridSize = 2;

    public bool isEditor = true;

    public Color gridColor = Color.green;
    public Color unableColor = new Color (1, 0, 0, 0.5f);
    public Color grassColor = new Color (0, 1, 0, 0.6f);

    // 掩体隐蔽
    public bool showShelters = false;

    // 水源 
    public bool showWaters = false;

    /// <summary>
    /// Outer array is rows by y, inner is columns by x. It stays null until Create runs.
    /// </summary>
    public int[][] gridInfo;
    /// <summary>
    /// Flat cell indices, as built by getIndexByGridYX. addSelter and addWater keep both lists free
    /// of duplicates.
    /// </summary>
    public List<int> shelters;
    public List<int> waters;

    public TextAsset mapInfoCfg;

    void Awake () {
        CreateOrLoad();
    }

    /// <summary>
    /// Linear scan giving the position of value in shelters, or -1.
    /// </summary>
    private int hasSelter (int value) {
        for (int i = 0; i < shelters.Count; i++) {
            if (shelters[i] == value) return i;
        }
        return -1;
    }

    /// <summary>
    /// Takes column then row, the reverse of getIndexByGridYX's order. Adds the index only when
    /// absent, and the coordinates are not range-checked.
    /// </summary>
    public void addSelter (int x, int y) {
        int index = getIndexByGridYX (y, x);
        int mindex = hasSelter (index);
        if (mindex < 0) {
            shelters.Add (index);
        }
    }

    /// <summary>
    /// List.Remove drops the first match, which is the only one since adds skip duplicates.
    /// </summary>
    public void removeSelter (int x, int y) {
        int index = getIndexByGridYX (y, x);
        int mindex = hasSelter (index);
        if (mindex >= 0) {
            shelters.Remove (index);
        }
    }

    private int hasWater (int value) {
        for (int i = 0; i < waters.Count; i++) {
            if (waters[i] == value) return i;
        }
        return -1;
    }

    public void addWater (int x, int y) {
        int index = getIndexByGridYX (y, x);
        int mindex = hasWater (index);
        if (mindex < 0) {
            waters.Add (index);
        }
    }

    public void removeWater (int x, int y) {
        int index = getIndexByGridYX (y, x);
        int mindex = hasWater (index);
        if (mindex >= 0) {
            waters.Remove (index);
        }
    }

    /// <summary>
    /// Both lists are replaced on every call, so earlier shelters and waters are lost. int.Parse
    /// and float.Parse throw on missing or malformed values. float.Parse reads a '.' decimal
    /// separator whatever the current culture.
    /// </summary>
    public void CreateOrLoad () {
        shelters = new List<int> ();
        waters = new List<int> ();
        // Unity's object test: false when no asset is assigned.
        if (mapInfoCfg) {
            String mapInfoJson = mapInfoCfg.text;
            SceneInfo sceneInfo = JsonUtility.FromJson<SceneInfo> (mapInfoJson);
            int mapGridX = int.Parse (sceneInfo.mapGridX);
            int mapGridY = int.Parse (sceneInfo.mapGridY);
            float mapGridSize = float.Parse (sceneInfo.mapGridSize, CultureInfo.InvariantCulture);
            float mapOffsetX = float.Parse (sceneInfo.mapOffsetX, CultureInfo.InvariantCulture);
            float mapOffsetY = float.Parse (sceneInfo.mapOffsetY, CultureInfo.InvariantCulture);

            // Zero or negative sizes fall back to 1, so the grid always has at least one cell.
            gridX = mapGridX > 0 ? mapGridX : 1;
            gridY = mapGridY > 0 ? mapGridY : 1;
            gridSize  = mapGridSize > 0 ? mapGridSize : 1;
            // The config's Y offset becomes world Z, and height is set to 0.
            transform.position = new Vector3 (mapOffsetX, 0, mapOffsetY);
            // Must run after the size is set and before the loops below, which write into the new
            // array.
            Create ();
            if (sceneInfo.unableGrids != null) {
                for (int i = 0; i < sceneInfo.unableGrids.Length; i++) {
                    // With gridY 3, index 7 is column 7 / 3 = 2, row 7 % 3 = 1. An index outside 0
                    // to gridX * gridY - 1 throws IndexOutOfRangeException.
                    int index = int.Parse (sceneInfo.unableGrids[i]);
                    int gridY = getGridYByIndex (index);
                    int gridX = getGridXByIndex (index);
                    gridInfo[gridY][gridX] = MapGridType.Walk_Unable;
                }
            }
            // Grass is applied after blocked cells, so a cell listed in both ends up as Grass.
            if (sceneInfo.grassGrids != null) {
                for (int i = 0; i < sceneInfo.grassGrids.Length; i++) {
                    int index = int.Parse (sceneInfo.grassGrids[i]);
                    int gridY = getGridYByIndex (index);
                    int gridX = getGridXByIndex (index);
                    gridInfo[gridY][gridX] = MapGridType.Grass;
                }
            }
            if (sceneInfo.shelters != null) {
                for (int i = 0; i < sceneInfo.shelters.Length; i++) {
                    int index = int.Parse (sceneInfo.shelters[i]);
                    int gridY = getGridYByIndex (index);
                    int gridX = getGridXByIndex (index);
                    // Splitting the index into column and row lets addSelter rebuild the same
                    // index and drop duplicates.
                    addSelter (gridX, gridY);
                }
            }

            if (sceneInfo.waters != null) {
                for (int i = 0; i < sceneInfo.waters.Length; i++) {
                    int index = int.Parse (sceneInfo.waters[i]);
                    int gridY = getGridYByIndex (index);
                    int gridX = getGridXByIndex (index);
                    addWater (gridX, gridY);
                }
            }
        } else {
            // Without an asset, the inspector values of gridX, gridY and gridSize are used and the
            // position is left unchanged.
            Create ();
        }
    }

    /// <summary>
    /// Centre of column x, from the map offset: gridSize 2, column 3 gives offset + 7.
    /// </summary>
    public float getWorldXByGridX (int x) {
        return x * gridSize + gridSize / 2 + transform.position.x;
    }

    /// <summary>
    /// Same as the X version, for rows along world Z.
    /// </summary>
    public float getWorldZByGridY (int y) {
        return y * gridSize + gridSize / 2 + transform.position.z;
    }

    /// <summary>
    /// Column of a flat index: with gridY 3, index 7 gives 7 / 3 = 2.
    /// </summary>
    public int getGridXByIndex (int index) {
        return index / gridY;
    }

    /// <summary>
    /// Row of a flat index: with gridY 3, 7 % 3 = 1.
    /// </summary>
    public int getGridYByIndex (int index) {
        return index % gridY;
    }

    /// <summary>
    /// Rounds down. With gridSize 2, x = -1.5 relative to the origin gives column -1, outside the
    /// grid.
    /// </summary>
    public int getGridXByWorldX (float x) {
        return (int) Math.Floor ((x - transform.position.x) / gridSize);
    }

    /// <summary>
    /// Rounds down like the X version, with no range check.
    /// </summary>
    public int getGridYByWorldZ (float z) {
        return (int) Math.Floor ((z - transform.position.z) / gridSize);
    }

    /// <summary>
    /// Returns -1 for any cell outside the grid, a value matching no MapGridType constant.
    /// </summary>
    public int getGridInfo (int gx, int gy) {
        if (gx < 0 || gx >= gridX) return -1;
        if (gy < 0 || gy >= gridY) return -1;
        return gridInfo[gy][gx];
    }

    public int getGridInfoByWorldXZ (float x, float z) {
        int gridX = getGridXByWorldX (x);
        int gridY = getGridYByWorldZ (z);
        return getGridInfo (gridX, gridY);
    }

    /// <summary>
    /// Arguments are row then column. With gridY 3, row 1 and column 2 give 2 * 3 + 1 = 7. There is
    /// no bounds check.
    /// </summary>
    public int getIndexByGridYX (int i, int j) {
        return j * gridY + i;
    }

    public int getIndexByWorldXZ (float x, float z) {
        int gridX = getGridXByWorldX (x);
        int gridY = getGridYByWorldZ (z);
        return getIndexByGridYX (gridY, gridX);
    }

    /// <summary>
    /// Collects flat indices of the cell at index and its neighbours within a circle of the given
    /// radius, skipping cells off the grid. Results are ordered by column offset, then row offset.
    /// </summary>
    public int[] getSurroundGrids (int index, int range = 1) {
        int centerX = getGridXByIndex (index);
        int centerY = getGridYByIndex (index);
        List<int> indexs = new List<int> ();
        int rangeSq = range * range;
        for (int xNum = -range; xNum <= range; xNum++) {
            for (int yNum = -range; yNum <= range; yNum++) {
                int toX = centerX + xNum;
                if (toX < 0 || toX >= gridX) continue;
                int toY = centerY + yNum;
                if (toY < 0 || toY >= gridY) continue;
                // 排除四角
                int absX = Mathf.Abs (xNum);
                int absY = Mathf.Abs (yNum);
                // Keeps a cell when dx² + dy² <= range². With range 1 that is the centre and its
                // four side neighbours, since a diagonal gives 1 + 1 = 2 > 1.
                if (absX * absX + absY * absY > rangeSq) continue;
                indexs.Add (getIndexByGridYX (toY, toX));
            }
        }
        return indexs.ToArray ();
    }

    /// <summary>
    /// Clearing the asset means a later CreateOrLoad also builds a blank grid at the current size.
    /// </summary>
    public void NewCreate () {
        mapInfoCfg = null;
        Create ();
    }
    /// <summary>
    /// Replaces any previous grid with gridY rows of gridX Walk_Able cells. The shelter and water
    /// lists are left as they are.
    /// </summary>
    public void Create () {
        gridInfo = new int [gridY][];
        for (int j = 0; j < gridY; j++) {
            gridInfo[j] = new int[gridX];
            for (int i = 0; i < gridX; i++) {
                gridInfo[j][i] = MapGridType.Walk_Able;
            }
        }
    }
}
