// Stands in for Cinemachine 2's CinemachineComponentBase: one pipeline stage of a virtual camera.
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineComponentBase : MonoBehaviour
    {
        public abstract CinemachineCore.Stage Stage { get; }

        /// <summary>Moves or turns the camera transform for this stage.</summary>
        public abstract void apply(Transform cam, Transform follow, Transform look_at);
    }
}
