using System;
using System.Collections.Generic;

namespace Torrozo.Core.Account
{
    /// <summary>
    /// A user account with its permission on each view, keyed by the view's name.
    /// </summary>
    public class Account
    {
        public Account(string name, Dictionary<string, ViewPermission> permission)
        {
            Name = name;
            Permission = permission;
        }

        public string Name { get; private set; }

        public Dictionary<string, ViewPermission> Permission { get; private set; }

        /// <summary>
        /// Reads a permission table written as "View=Permission;View=Permission".
        /// </summary>
        public static Dictionary<string, ViewPermission> ParsePermission(string text)
        {
            var permission = new Dictionary<string, ViewPermission>();
            foreach (var item in (text ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var pair = item.Split('=');
                permission[pair[0].Trim()] = (ViewPermission)Enum.Parse(typeof(ViewPermission), pair[1].Trim());
            }
            return permission;
        }
    }
}
