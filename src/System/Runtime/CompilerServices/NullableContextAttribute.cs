/*
 * Declares an internal attribute that carries one nullability flag byte for classes, structs,
 * methods, interfaces and delegates. It allows one per target and is not inherited.
 */
namespace System.Runtime.CompilerServices;

[AttributeUsage(
    AttributeTargets.Class  | AttributeTargets.Struct |
    AttributeTargets.Method | AttributeTargets.Interface |
    AttributeTargets.Delegate,
    AllowMultiple = false,
    Inherited     = false)]
internal sealed class NullableContextAttribute : Attribute
{
    public readonly byte Flag;

    public NullableContextAttribute(byte flag)
    {
        Flag = flag;
    }
}
