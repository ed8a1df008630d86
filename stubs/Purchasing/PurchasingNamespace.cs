// Stands in for Unity IAP: the scripts only import UnityEngine.Purchasing, so the namespace is all there is.
namespace UnityEngine.Purchasing
{
}
