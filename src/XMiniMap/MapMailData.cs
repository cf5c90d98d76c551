using UnityEngine;

namespace XMiniMap
{
    /// <summary>
    /// What a minimap marker should do on the next Fresh.
    /// </summary>
    public enum FreshState
    {
        Add,
        Update,
        Remove,
    }

    /// <summary>
    /// One minimap marker handed from Lua: the object drawn on the map, its world position and
    /// heading, and what to do with it.
    /// </summary>
    public class MapMailData
    {
        public GameObject renderObj;
        public Vector3 worldPos;
        public Vector3 worldEuler;
        public FreshState state;

        public MapMailData(GameObject renderObj, Vector3 worldPos, Vector3 worldEuler, FreshState state)
        {
            this.renderObj = renderObj;
            this.worldPos = worldPos;
            this.worldEuler = worldEuler;
            this.state = state;
        }
    }
}
