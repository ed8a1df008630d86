// Stands in for Obi's ObiRigidbody: marks a Rigidbody that ropes can hold; nothing on it is called.
using UnityEngine;

namespace Obi
{
    public class ObiRigidbody : MonoBehaviour
    {
    }
}
