// Stands in for Obi's per-actor constraint groups (distance, bending): whether they take part in the solver.
namespace Obi
{
    public class ObiConstraints
    {
        public bool in_solver = true;
        public bool active = true;

        public void RemoveFromSolver(object parameters) { in_solver = false; }

        public void AddToSolver(object parameters) { in_solver = true; }

        /// <summary>The constraints act only while they are in the solver.</summary>
        public void SetActiveConstraints() { active = in_solver; }
    }
}
