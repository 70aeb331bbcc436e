// Stands in for UnityEngine.AsyncOperation: a load that the stand-in has done by the next frame (never in the frame it starts, as in Unity).
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        readonly int startFrame = Engine.frameCount;

        public bool isDone { get { return Engine.frameCount != startFrame; } }
        public float progress { get { return isDone ? 1f : 0.9f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        internal override bool KeepWaiting { get { return !isDone; } }
    }
}
