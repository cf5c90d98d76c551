using BJ;
using UnityEngine;

namespace XMiniMap
{
    /// <summary>
    /// The minimap's UI side: the node that markers are placed under.
    /// </summary>
    public class MinimapUI : Singleton<MinimapUI>
    {
        private RectTransform addNodeTrans;

        public void SetAddNodeTrans(RectTransform rTran)
        {
            addNodeTrans = rTran;
        }

        /// <summary>
        /// Puts a marker under the node at a map position and turn.
        /// </summary>
        public void Place(GameObject marker, Vector3 mapPos, Quaternion mapRot)
        {
            Transform trans = marker.transform;
            if (trans.parent != addNodeTrans)
            {
                trans.SetParent(addNodeTrans);
            }
            trans.localPosition = mapPos;
            trans.localRotation = mapRot;
        }
    }
}
