// Stands in for DOTween: the scripts only import DG.Tweening, so the namespace is all there is.
namespace DG.Tweening
{
}
