// Stand-in for the Unity engine's UnityEngine.AnimatorStateInfo.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's struct, this one has no tagHash, IsTag, loop or speedMultiplier.
    /// </summary>
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int short_name_hash, int full_path_hash, float normalized_time, float length, float speed)
        {
            shortNameHash = short_name_hash; fullPathHash = full_path_hash; normalizedTime = normalized_time; this.length = length; this.speed = speed;
        }

        public int shortNameHash { get; }
        public int fullPathHash { get; }
        public float normalizedTime { get; }
        public float length { get; }
        public float speed { get; }

        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == shortNameHash || h == fullPathHash; }
    }
}
