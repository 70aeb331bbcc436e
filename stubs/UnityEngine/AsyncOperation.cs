// Stands in for UnityEngine.AsyncOperation: a load that the stand-in finishes at once; a coroutine yielding it goes on next frame.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        internal override bool KeepWaiting { get { return !isDone; } }
    }
}
