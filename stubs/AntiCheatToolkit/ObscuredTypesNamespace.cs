// Stands in for Anti-Cheat Toolkit's obscured types: the scripts only import CodeStage.AntiCheat.ObscuredTypes.
namespace CodeStage.AntiCheat.ObscuredTypes
{
}
