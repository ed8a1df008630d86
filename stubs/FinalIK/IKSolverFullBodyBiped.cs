// Stands in for Final IK's IKSolverFullBodyBiped: the hand and foot effectors of a biped.
using System;

namespace RootMotion.FinalIK
{
    [Serializable]
    public class IKSolverFullBodyBiped
    {
        public IKEffector leftHandEffector = new IKEffector();
        public IKEffector rightHandEffector = new IKEffector();
        public IKEffector leftFootEffector = new IKEffector();
        public IKEffector rightFootEffector = new IKEffector();

        public void update()
        {
            leftHandEffector.apply();
            rightHandEffector.apply();
            leftFootEffector.apply();
            rightFootEffector.apply();
        }
    }
}
