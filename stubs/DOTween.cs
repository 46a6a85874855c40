// Stand-in for DOTween, written for this project: ten scripts import DG.Tweening and use nothing from it, so the namespace only has to exist.
namespace DG.Tweening
{
    internal static class DOTweenPlaceholder { }
}
