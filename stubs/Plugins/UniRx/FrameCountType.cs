// Replaces UniRx for this game: which frame event a frame-counting operator counts.
namespace UniRx
{
    public enum FrameCountType
    {
        Update,
        FixedUpdate,
        EndOfFrame,
    }
}
