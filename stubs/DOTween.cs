// Stand-in for DOTween: nothing of it is called. An empty namespace is seen only in its own compilation,
// so src/Game.csproj compiles this file too, and the using is satisfied.
namespace DG.Tweening
{
}
