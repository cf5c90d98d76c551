/*
 * At start, replaces the Image's sprite with the sprite named after the current sprite's name plus
 * "_" and the sprite map's language. For example, "btn" with "en_us" looks up "btn_en_us". The
 * original sprite stays when there is no map or no match.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationImage : MonoBehaviour {
    public Image img;
    void Start () {
        if (img == null) {
            img = GetComponent<Image> ();
        }
        if (img.sprite != null) {
            LocalizationSpriteMap spriteMap = LocalizationUIManager.Instance.spriteMap;
            if (spriteMap != null) {
                var lan = spriteMap.lan;
                var spriteName = img.sprite.name + "_" + lan;
                Sprite sprite = spriteMap.getSpriteByName (spriteName);
                if (sprite != null) {
                    img.sprite = sprite;
                }
            }
        }
    }

}
