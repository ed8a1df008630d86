// Stands in for UmbraEvolution's PerLayerCulling: per-layer cull distances for the camera, applied by update_values().
using UnityEngine;

namespace UmbraEvolution
{
    public class PerLayerCulling : MonoBehaviour
    {
        /// <summary>One entry per layer (32).</summary>
        public LayerCullInfo[] layerCullInfos = new_infos();
        /// <summary>The distances in effect, per layer, since the last update_values().</summary>
        public float[] layerCullDistances = new float[32];

        static LayerCullInfo[] new_infos()
        {
            LayerCullInfo[] infos = new LayerCullInfo[32];
            for (int i = 0; i < infos.Length; i++) infos[i] = new LayerCullInfo();
            return infos;
        }

        void Start()
        {
            update_values();
        }

        /// <summary>Copies the entries' distances into the distances in effect (negative ones count as 0).</summary>
        public void update_values()
        {
            float[] d = new float[32];
            for (int i = 0; i < d.Length && i < layerCullInfos.Length; i++)
                d[i] = layerCullInfos[i] != null ? Mathf.Max(0f, layerCullInfos[i].cullDistance) : 0f;
            layerCullDistances = d;
        }
    }
}
