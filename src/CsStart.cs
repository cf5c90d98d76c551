/*
 * Scene entry point that keeps the start canvas alive across scenes and hands the hot update
 * object to CsMain.startGame.
 */
using UnityEngine;
using DG.Tweening;
public class CsStart : MonoBehaviour {

    public GameObject startCanvas;
    public GameObject hotUpdateGO;
    // Use this for initialization
    void Start ()
    {
        DontDestroyOnLoad(startCanvas );
        CsMain.GetInstance().startGame(hotUpdateGO);
    }

}
