// Stand-in for CodeStage Anti-Cheat Toolkit's namespace CodeStage.AntiCheat.ObscuredTypes: src only imports it, uses no type.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal static class ObscuredTypesNamespace
    {
    }
}
