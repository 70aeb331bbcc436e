// Stands in for UnityEngine.AnimationEvent: a call a clip makes to a method of its object's scripts at a point of its timeline.
namespace UnityEngine
{
    public class AnimationEvent
    {
        public string functionName { get; set; }
        public int intParameter { get; set; }
        public float floatParameter { get; set; }
        public string stringParameter { get; set; }
        public float time { get; set; }
    }
}
