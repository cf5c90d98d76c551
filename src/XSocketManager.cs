/// <summary>
/// The game's socket front. CsMain calls updateProcess each started frame to hand on what the
/// connections received; no connection is opened here, so there is nothing to hand on.
/// </summary>
public class XSocketManager
{
    private static XSocketManager instance = null;

    public static XSocketManager Instance
    {
        get
        {
            if (instance == null)
                instance = new XSocketManager();
            return instance;
        }
    }

    public void updateProcess()
    {
    }
}
