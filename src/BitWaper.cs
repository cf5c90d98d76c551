/// <summary>
/// Bit operations for Lua (bound by BitWaperWrap).
/// </summary>
public class BitWaper
{
    public static int xor(int a, int b)
    {
        return a ^ b;
    }
}
