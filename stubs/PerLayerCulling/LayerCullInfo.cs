// Stands in for UmbraEvolution PerLayerCulling's per-layer entry: how far objects on one layer stay drawn.
using System;

namespace UmbraEvolution
{
    [Serializable]
    public class LayerCullInfo
    {
        /// <summary>Distance beyond which the layer is culled; 0 means the camera's far plane.</summary>
        public float cullDistance;
    }
}
