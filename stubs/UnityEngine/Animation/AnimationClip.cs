// Stand-ins for the Unity engine's AnimationClip, AnimationEvent and RuntimeAnimatorController: a clip's length and its events,
// and the controller's clips; the scene's content sets them.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; }
    }
}
