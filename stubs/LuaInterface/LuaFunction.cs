// Stand-in for LuaInterface's LuaFunction (a Lua function called from .NET): hands the call on to NLua.
namespace LuaInterface
{
    /// <summary>
    /// A Lua function; its results come back as .NET values, tables as LuaTable.
    /// </summary>
    public class LuaFunction
    {
        private readonly NLua.LuaFunction _function;

        internal LuaFunction(NLua.LuaFunction function)
        {
            _function = function;
        }

        public object[] Call(params object[] args)
        {
            return Wrap(_function.Call(args));
        }

        /// <summary>
        /// Lua 5.1 had only double numbers: integers of Lua 5.4 are given back as double, tables as
        /// LuaTable.
        /// </summary>
        internal static object[] Wrap(object[] values)
        {
            if (values == null)
                return null;
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = WrapValue(values[i]);
            }
            return values;
        }

        internal static object WrapValue(object value)
        {
            if (value is long)
                return (double)(long)value;
            if (value is NLua.LuaTable)
                return new LuaTable((NLua.LuaTable)value);
            return value;
        }
    }
}
