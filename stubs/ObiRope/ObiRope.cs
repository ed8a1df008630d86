// Stands in for Obi Rope's ObiRope: a rope hung from its transform, with a rest length and an optional attached end
// that it holds within that length.
using UnityEngine;

namespace Obi
{
    public class ObiRope : MonoBehaviour
    {
        public ObiSolver solver;
        /// <summary>What the far end of the rope is tied to; null once torn or when hanging free.</summary>
        public Transform end_attachment;
        public float rest_length = 1f;
        public float particle_spacing = 0.1f;
        public bool torn;

        private readonly ObiConstraints distance_constraints = new ObiConstraints();
        private readonly ObiConstraints bending_constraints = new ObiConstraints();

        public float RestLength => rest_length;
        public ObiSolver Solver => solver;
        public ObiConstraints DistanceConstraints => distance_constraints;
        public ObiConstraints BendingConstraints => bending_constraints;
        public int active_particle_count => Mathf.Max(2, Mathf.CeilToInt(rest_length / Mathf.Max(particle_spacing, 1e-4f)) + 1);

        [System.NonSerialized] private Transform torn_end;

        void OnEnable()
        {
            if (solver != null && !solver.actors.Contains(this)) solver.actors.Add(this);
        }

        void OnDisable()
        {
            if (solver != null) solver.actors.Remove(this);
        }

        /// <summary>The rope's actual length: its rest length while slack, the span to its end while stretched.</summary>
        public float CalculateLength()
        {
            if (torn || end_attachment == null || !distance_constraints.active) return rest_length;
            return Mathf.Max(rest_length, Vector3.Distance(transform.position, end_attachment.position));
        }

        /// <summary>Puts the rope back as it was built: whole, tied to its first end, constraints on.</summary>
        public void ResetActor()
        {
            if (torn) end_attachment = torn_end;
            torn = false;
            torn_end = null;
            distance_constraints.AddToSolver(this);
            bending_constraints.AddToSolver(this);
            distance_constraints.SetActiveConstraints();
            bending_constraints.SetActiveConstraints();
        }

        /// <summary>Each fixed step: an attached end that is a loose ObiRigidbody body is held within the rope's length.</summary>
        void FixedUpdate()
        {
            if (torn || end_attachment == null || !distance_constraints.active || end_attachment.GetComponent<ObiRigidbody>() == null) return;
            Rigidbody body = end_attachment.GetComponent<Rigidbody>();
            if (body == null || body.isKinematic) return;
            Vector3 span = end_attachment.position - transform.position;
            if (span.magnitude > rest_length) end_attachment.position = transform.position + span.normalized * rest_length;
        }

        /// <summary>Cuts the rope: the end is no longer held.</summary>
        public void Tear(int element)
        {
            if (!torn) torn_end = end_attachment;
            torn = true;
            end_attachment = null;
        }
    }
}
