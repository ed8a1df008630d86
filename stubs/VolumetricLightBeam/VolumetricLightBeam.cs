// Stands in for Volumetric Light Beam's VolumetricLightBeam: a light cone whose inside/outside alpha the game sets.
using UnityEngine;

namespace VLB
{
    public class VolumetricLightBeam : MonoBehaviour
    {
        [Range(0f, 1f)] public float alphaInside = 1f;
        [Range(0f, 1f)] public float alphaOutside = 1f;
    }
}
