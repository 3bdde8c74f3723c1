// An empty stand-in for the DOTween namespace: PlayerControl.cs imports it and calls nothing in it.
// An empty namespace is not seen from another assembly, so src/Game.csproj compiles this file too.
namespace DG.Tweening { }
