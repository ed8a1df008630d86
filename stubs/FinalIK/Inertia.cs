// Stands in for Final IK's Inertia: bodies that lag behind their motion by a weight; ResetBodies drops the lag.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class Inertia : MonoBehaviour
    {
        [Serializable]
        public class Body
        {
            public Transform transform;
            public float speed = 10f;
            [NonSerialized] public Vector3 lazy_point;
            [NonSerialized] public bool started;
        }

        public Body[] bodies = new Body[0];
        [Range(0f, 1f)] public float weight = 1f;

        /// <summary>Puts every lagging point back on its body.</summary>
        public void ResetBodies()
        {
            foreach (Body b in bodies)
            {
                if (b == null || b.transform == null) continue;
                b.lazy_point = b.transform.position;
                b.started = true;
            }
        }

        void LateUpdate()
        {
            foreach (Body b in bodies)
            {
                if (b == null || b.transform == null) continue;
                if (!b.started) { b.lazy_point = b.transform.position; b.started = true; }
                b.lazy_point = Vector3.Lerp(b.lazy_point, b.transform.position, Mathf.Clamp01(Time.deltaTime * b.speed));
                b.transform.position = Vector3.Lerp(b.transform.position, b.lazy_point, Mathf.Clamp01(weight));
            }
        }
    }
}
