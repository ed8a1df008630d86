// Stands in for Obi Rope's ObiRopeCursor: changes the length of the rope on the same object.
using UnityEngine;

namespace Obi
{
    [RequireComponent(typeof(ObiRope))]
    public class ObiRopeCursor : MonoBehaviour
    {
        /// <summary>Sets the rest length of the ObiRope on this object (never below zero).</summary>
        public void ChangeLength(float new_length)
        {
            ObiRope rope = GetComponent<ObiRope>();
            if (rope == null) throw new System.InvalidOperationException("ObiRopeCursor needs an ObiRope on " + name);
            rope.rest_length = Mathf.Max(0f, new_length);
        }
    }
}
