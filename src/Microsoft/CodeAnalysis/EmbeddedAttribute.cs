/*
 * Declares an empty internal marker attribute that has no members.
 */
namespace Microsoft.CodeAnalysis;

internal sealed class EmbeddedAttribute : System.Attribute
{
}
