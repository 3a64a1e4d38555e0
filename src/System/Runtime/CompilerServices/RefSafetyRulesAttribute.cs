/*
 * Declares an internal attribute that stores an integer ref safety rules version, allowed once per
 * module.
 */
namespace System.Runtime.CompilerServices;

[AttributeUsage(
    AttributeTargets.Module,
    AllowMultiple = false,
    Inherited     = false)]
internal sealed class RefSafetyRulesAttribute : Attribute
{
    public readonly int Version;

    public RefSafetyRulesAttribute(int version)
    {
        Version = version;
    }
}
