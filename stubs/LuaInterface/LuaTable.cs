// Stand-in for LuaInterface's LuaTable (a Lua table seen from .NET): reads an NLua table.
using System.Collections;
using System.Collections.Generic;

namespace LuaInterface
{
    /// <summary>
    /// A Lua table returned from a call.
    /// </summary>
    public class LuaTable
    {
        private readonly NLua.LuaTable _table;

        internal LuaTable(NLua.LuaTable table)
        {
            _table = table;
        }

        /// <summary>
        /// The values of the table, numbers as double.
        /// </summary>
        public ICollection Values
        {
            get
            {
                List<object> values = new List<object>();
                foreach (object value in _table.Values)
                {
                    values.Add(LuaFunction.WrapValue(value));
                }
                return values;
            }
        }
    }
}
