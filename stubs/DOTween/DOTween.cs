// Stand-in for DOTween (a tweening plug-in, not available here): the scripts only import its namespace, which needs one type to exist.
namespace DG.Tweening
{
    public static class DOTween { }
}
