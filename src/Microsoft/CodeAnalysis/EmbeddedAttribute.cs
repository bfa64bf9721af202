/*
 * Internal sealed marker attribute with no members and an empty constructor.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : Attribute
{
    public EmbeddedAttribute()
        {
        }
    }
}
