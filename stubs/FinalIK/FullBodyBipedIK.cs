// Stands in for Final IK's FullBodyBipedIK: after animation, moves hands and feet to their effector targets.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class FullBodyBipedIK : MonoBehaviour
    {
        public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();

        void LateUpdate()
        {
            solver.update();
        }
    }
}
