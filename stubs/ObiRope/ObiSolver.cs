// Stands in for Obi's ObiSolver: counts the particles of the actors whose constraints are in the solver.
using System.Collections.Generic;
using UnityEngine;

namespace Obi
{
    public class ObiSolver : MonoBehaviour
    {
        [System.NonSerialized] public List<ObiRope> actors = new List<ObiRope>();
        public int active_particle_count;

        /// <summary>Recounts the particles of every rope registered with this solver.</summary>
        public void UpdateActiveParticles()
        {
            actors.RemoveAll(a => a == null);
            active_particle_count = 0;
            foreach (ObiRope rope in actors) active_particle_count += rope.active_particle_count;
        }
    }
}
