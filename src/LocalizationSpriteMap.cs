/*
 * Holds a sprite array and a language code, and finds sprites by exact name.
 */
using UnityEngine;

public class LocalizationSpriteMap : MonoBehaviour
{
    public Sprite[] sprites;

    /// <summary>
    /// Scans the array in order, skips null entries, and returns the first sprite whose name equals
    /// the argument. Returns null when none matches.
    /// </summary>
    public Sprite getSpriteByName(string name)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            Sprite sprite = sprites[i];
            if (sprite != null)
            {
                if (name.Equals(sprite.name))
                {
                    return sprite;
                }
            }
        }
        return null;
    }
    public string lan = "en_us";
}
