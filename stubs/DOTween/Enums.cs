// Stand-in for DOTween (DG.Tweening): Ease, LoopType, PathType and the TweenCallback delegate.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    // Paths are followed as straight lines through their points, whatever the type.
    public enum PathType
    {
        CatmullRom
    }
}
