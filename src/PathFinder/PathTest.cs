/*
 * On start, finds the MapInfo and asks PathManager for a path from world (0, 0) to (10, 10).
 */
using UnityEngine;
using PathFinder;

namespace PathFinder {
    public class PathTest : MonoBehaviour {
        private MapInfo mapInfo;

        public Vector2 startPos;
        /// <summary>
        /// Walk_Able and Grass pass, and so does the off-grid value -1.
        /// </summary>
        public bool isWalkable(int x, int y) {
            return mapInfo.getGridInfo(x, y) <= MapGridType.Grass;
        }

        void Start() {
            mapInfo = FindObjectOfType<MapInfo>();
            PathManager.Instance.findPath(0, 0, 10,10);
        }

        void Update() {
        }

    }
}
