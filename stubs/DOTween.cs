// Stand-in for the DOTween asset-store package: StartScene imports its namespace and calls nothing
// in it, so the namespace alone.
namespace DG.Tweening
{
}
