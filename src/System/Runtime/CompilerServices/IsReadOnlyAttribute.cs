/*
 * Internal sealed marker attribute with no members and an empty constructor.
 */
using System;

namespace System.Runtime.CompilerServices
{
    internal sealed class IsReadOnlyAttribute : Attribute
    {
    public IsReadOnlyAttribute() { }
    }
}
