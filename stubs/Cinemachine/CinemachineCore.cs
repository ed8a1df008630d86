// Stands in for Cinemachine 2's CinemachineCore: the pipeline stages and the global input-axis hook.
namespace Cinemachine
{
    public sealed class CinemachineCore
    {
        public enum Stage { Body, Aim, Noise, Finalize }

        public delegate float AxisInputDelegate(string axisName);

        /// <summary>Every axis read by the virtual cameras goes through this hook.</summary>
        public static AxisInputDelegate GetInputAxis = UnityEngine.Input.GetAxis;
    }
}
