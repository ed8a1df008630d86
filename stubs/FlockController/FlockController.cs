// Stands in for the flocking asset's FlockController: the bird flock object the settings show or hide (only its gameObject is used).
using UnityEngine;

public class FlockController : MonoBehaviour
{
}
