// Stands in for AQUAS water's AQUAS_Reflection: the planar-reflection script the settings turn on and off (only `enabled` is used).
using UnityEngine;

public class AQUAS_Reflection : MonoBehaviour
{
}
