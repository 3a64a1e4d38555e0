/*
 * Declares an internal attribute that holds nullability flags as a byte array. It can be used once
 * on classes, members, parameters, return values and generic parameters.
 */
namespace System.Runtime.CompilerServices;

[AttributeUsage(
    AttributeTargets.Class        | AttributeTargets.Property |
    AttributeTargets.Field        | AttributeTargets.Event    |
    AttributeTargets.Parameter    | AttributeTargets.ReturnValue |
    AttributeTargets.GenericParameter,
    AllowMultiple = false,
    Inherited     = false)]
internal sealed class NullableAttribute : Attribute
{
    public readonly byte[] NullableFlags;

    /// <summary>
    /// Wraps the single value in a one-element array, so readers always see an array.
    /// </summary>
    public NullableAttribute(byte value)
    {
        NullableFlags = new[] { value };
    }

    /// <summary>
    /// Stores the given array itself without copying it.
    /// </summary>
    public NullableAttribute(byte[] value)
    {
        NullableFlags = value;
    }
}
