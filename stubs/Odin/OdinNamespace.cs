// Stands in for Odin Inspector: the scripts only import Sirenix.OdinInspector and use none of its attributes.
namespace Sirenix.OdinInspector
{
}
