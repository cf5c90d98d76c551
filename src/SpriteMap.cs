using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sprites by name for one Image: SetSpriteByID shows the one named id.
/// </summary>
public class SpriteMap : MonoBehaviour
{
    public Image image;
    public Sprite[] sprites;

    /// <summary>
    /// Uses the Image on the same object when none is assigned; without a match the image keeps
    /// its sprite.
    /// </summary>
    public void SetSpriteByID(string id)
    {
        if (image == null)
            image = GetComponent<Image>();
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i] != null && id == sprites[i].name)
            {
                image.sprite = sprites[i];
                return;
            }
        }
    }
}
