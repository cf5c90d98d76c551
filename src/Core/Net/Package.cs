namespace Core.Net
{
    /// <summary>
    /// A message received from the game server, handed to a ReceiveCallbackDelegate.
    /// </summary>
    public class Package
    {
    }
}
