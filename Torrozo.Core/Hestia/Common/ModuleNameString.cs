using System;

namespace Torrozo.Hestia.Common
{
    public static class ModuleNameString
    {
        /// <summary>
        /// The module of that name; throws for a name that is no module.
        /// </summary>
        public static ModuleName ToEnum(string name)
        {
            return (ModuleName)Enum.Parse(typeof(ModuleName), name, true);
        }
    }
}
