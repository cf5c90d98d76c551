/*
 * Scene-wide entry point, callable from Lua. It converts world positions to MapInfo cells, runs a
 * SimplePathFinder between them, and returns path cells as world positions. It also serves as the
 * finder's walkability source. Start must run before findPath or nextPos, because it finds the
 * MapInfo and creates the finder.
 */
using BJ;
using UnityEngine;
using XLua;

namespace PathFinder {
    [LuaCallCSharp]
    public class PathManager : Singleton<PathManager>,IPathFinder {
        private MapInfo mapInfo;
        private SimplePathFinder pathFinder;

        void Start () {
            mapInfo = FindObjectOfType<MapInfo>();
            pathFinder = new SimplePathFinder(this);
        }

        public void findPath(float x, float z, float tx, float tz) {
            if (mapInfo == null) return;
            int sx = mapInfo.getGridXByWorldX(x);
            int sy = mapInfo.getGridYByWorldZ(z);
            int ex = mapInfo.getGridXByWorldX(tx);
            int ey = mapInfo.getGridYByWorldZ(tz);
            // A request within one cell leaves the previous path in place.
            if (sx == ex && sy == ey) return;
            pathFinder.findPath(sx, sy, ex, ey);
        }

        public Vector3 nextPos() {
            if (mapInfo == null) return new Vector2(-1, -1);
            Vector2 grid = pathFinder.nextPathPoint();
            // An exhausted path gives (-1, -1), returned as it is.
            if (grid.x == -1 && grid.y == -1) return grid;
            // The Vector2 converts to a Vector3 with world X in x, world Z in y, and 0 in z.
            return new Vector2(mapInfo.getWorldXByGridX((int) grid.x), mapInfo.getWorldZByGridY((int) grid.y));
        }

        /// <summary>
        /// Off-grid cells give -1 and so count as walkable; only Walk_Unable blocks.
        /// </summary>
        public bool isWalkable (int x, int y) {
            return mapInfo.getGridInfo (x, y) != MapGridType.Walk_Unable;
        }
    }
}
