/*
 * Creates GameObjects that survive scene loads. Each object gets the given name or a default one,
 * is placed under the shared parentTransform when that is set, and is marked DontDestroyOnLoad.
 */
using UnityEngine;

public class ExMonoBehaviour : MonoBehaviour
{
    // 创建脚本GameObject时的父类
    public static Transform parentTransform = null;

    static public GameObject CreateGameObject(string name)
    {
        GameObject go = null;
        if (name != null)
        {
            go = new GameObject(name);
        }
        else
        {
            go = new GameObject();
        }

        if (parentTransform != null)
        {
            go.transform.parent = parentTransform;
        }
        DontDestroyOnLoad(go);
        return go;
    }
}
