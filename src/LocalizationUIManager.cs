/*
 * Persistent singleton holding the sprite map that LocalizationImage components read.
 */
using Core;

public class LocalizationUIManager : PersistentSingleton<LocalizationUIManager>
{
    public LocalizationSpriteMap spriteMap;

}
