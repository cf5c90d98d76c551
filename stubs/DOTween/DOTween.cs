// Stands in for the DOTween tweening plugin: CsStart only names its namespace DG.Tweening, so
// only the namespace is declared.
namespace DG.Tweening
{
    public static class DOTween { }
}
