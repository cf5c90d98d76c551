/// <summary>
/// GPGS identifiers.
/// The code which defines these IDs is auto-generated.
/// The values of the IDs come from the configuration data you entered
/// in the Play Games Developer Console.
/// </summary>
public static class GPGSIds {
    /// <summary>
    /// Being const, this value is copied into calling code at compile time.
    /// </summary>
    public const string achievement_fish_look = "ACHIEVEMENT_ID_PLACEHOLDER";
}
