/*
 * Fields that JsonUtility fills from the map config text. Numbers arrive as strings for
 * MapInfo.CreateOrLoad to parse, and the grid lists hold flat cell indices.
 */
using UnityEngine;

public class SceneInfo {
    public string name;
    public string[] enableBrokens;
    public string[] scenePos;
    public string[] unableGrids;
    public string[] grassGrids;
    public string[] shelters;
    public string[] waters;
    public string[] grasses;
    public string mapGridX;
    public string mapGridY;
    public string mapGridSize;
    public string mapOffsetX;
    public string mapOffsetY;
    public string cameraParams;
}
