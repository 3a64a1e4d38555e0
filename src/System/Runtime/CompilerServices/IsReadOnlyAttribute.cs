/*
 * Declares an empty internal IsReadOnlyAttribute that has no members and serves as a marker.
 */
namespace System.Runtime.CompilerServices;

internal sealed class IsReadOnlyAttribute : Attribute
{
}
