/// <summary>
/// Shared network types: a package receive callback returning bool, compression kinds and error
/// flags.
/// </summary>
public delegate bool ReceiveCallbackDelegate(Core.Net.Package p);

namespace Core.Net
{
    enum NCompressType
    {
        No,
        Zip,
        z7
    };

    /// <summary>
    /// Values are powers of two, so several errors can be combined as flags.
    /// </summary>
    public enum NetError
    {
        NETERROR_CONNECTION = 1,
        NETERROR_RECEIVE = 2,
        NETERROR_SEND = 4,
        NETERROR_CLOSE = 8,
    }

}
