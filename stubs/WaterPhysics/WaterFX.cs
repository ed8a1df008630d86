// Stands in for the water-physics asset's WaterFX: the wake and foam effect on a boat; the game only holds a reference to it.
using UnityEngine;

public class WaterFX : MonoBehaviour
{
}
