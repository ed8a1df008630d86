// Stands in for Cinemachine 2's CinemachineVirtualCamera: a lens plus pipeline stage components on its own object.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public LensSettings m_Lens = LensSettings.Default;

        /// <summary>The pipeline component for the stage, or null when the stage is empty.</summary>
        public CinemachineComponentBase GetCinemachineComponent(CinemachineCore.Stage stage)
        {
            foreach (CinemachineComponentBase c in GetComponents<CinemachineComponentBase>())
                if (c.Stage == stage) return c;
            return null;
        }

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            return GetComponent<T>();
        }

        /// <summary>Puts a component of type T in its stage, replacing what held that stage.</summary>
        public T AddCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            T added = gameObject.AddComponent<T>();
            foreach (CinemachineComponentBase c in GetComponents<CinemachineComponentBase>())
                if (c != added && c.Stage == added.Stage) DestroyImmediate(c);
            return added;
        }

        public override void update_state(float delta_time)
        {
            CinemachineComponentBase body = GetCinemachineComponent(CinemachineCore.Stage.Body);
            if (body != null) body.apply(transform, m_Follow, m_LookAt);
            aim_at(m_LookAt);
        }
    }
}
