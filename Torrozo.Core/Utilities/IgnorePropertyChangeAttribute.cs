using System;

namespace Torrozo.Core.Utilities
{
    /// <summary>
    /// Marks a member whose PropertyChanged is not raised after each poll.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class IgnorePropertyChangeAttribute : Attribute
    {
    }
}
