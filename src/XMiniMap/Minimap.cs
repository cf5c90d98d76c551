using System.Collections.Generic;
using BJ;
using UnityEngine;

namespace XMiniMap
{
    /// <summary>
    /// Keeps the markers Lua hands in through Fresh and places them on MinimapUI's node: a world
    /// position maps to ((x, z) - center) * scale, turned by the UI rotation. Focusing centres the
    /// map on another point at a larger scale until CancleFocus.
    /// </summary>
    public class Minimap : Singleton<Minimap>
    {
        private Vector3 mapCenter;
        private float scaleWorldToMap = 1;
        private Quaternion uiRot = Quaternion.Euler(0, 0, 0);

        // The view in use: the SetParams one, or the focused one.
        private Vector3 viewCenter;
        private float viewScale = 1;

        private List<MapMailData> markers = new List<MapMailData>();

        public void SetParams(Vector3 MapCenter, float Scale_WorldToMap, Vector3 UIRotEuler)
        {
            mapCenter = MapCenter;
            scaleWorldToMap = Scale_WorldToMap;
            uiRot = Quaternion.Euler(UIRotEuler.x, UIRotEuler.y, UIRotEuler.z);
            CancleFocus();
        }

        public void Fresh(MapMailData[] datas)
        {
            for (int i = 0; i < datas.Length; i++)
            {
                MapMailData data = datas[i];
                int index = IndexOf(data.renderObj);
                switch (data.state)
                {
                    case FreshState.Add:
                    case FreshState.Update:
                        if (index < 0)
                        {
                            markers.Add(data);
                        }
                        else
                        {
                            markers[index] = data;
                        }
                        Place(data);
                        break;
                    case FreshState.Remove:
                        if (index >= 0)
                        {
                            markers.RemoveAt(index);
                        }
                        Destroy(data.renderObj);
                        break;
                }
            }
        }

        public void FocusOnPos(Vector3 pos, float times)
        {
            viewCenter = pos;
            viewScale = scaleWorldToMap * times;
            PlaceAll();
        }

        public void CancleFocus()
        {
            viewCenter = mapCenter;
            viewScale = scaleWorldToMap;
            PlaceAll();
        }

        public void Dispose()
        {
            for (int i = 0; i < markers.Count; i++)
            {
                Destroy(markers[i].renderObj);
            }
            markers.Clear();
        }

        private int IndexOf(GameObject renderObj)
        {
            for (int i = 0; i < markers.Count; i++)
            {
                if (markers[i].renderObj == renderObj) return i;
            }
            return -1;
        }

        private void PlaceAll()
        {
            for (int i = 0; i < markers.Count; i++)
            {
                Place(markers[i]);
            }
        }

        /// <summary>
        /// World x and z become the map's x and y; a world heading (turning from +z toward +x) is a
        /// clockwise turn on the map.
        /// </summary>
        private void Place(MapMailData data)
        {
            Vector3 mapPos = new Vector3(data.worldPos.x - viewCenter.x, data.worldPos.z - viewCenter.z, 0) * viewScale;
            Quaternion heading = Quaternion.Euler(0, 0, -data.worldEuler.y);
            MinimapUI.Instance.Place(data.renderObj, uiRot * mapPos, uiRot * heading);
        }
    }
}
