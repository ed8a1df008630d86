// Stands in for Final IK's LookAtIK: after animation, turns the head toward solver.target.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class LookAtIK : MonoBehaviour
    {
        public IKSolverLookAt solver = new IKSolverLookAt();

        void LateUpdate()
        {
            solver.update();
        }
    }
}
