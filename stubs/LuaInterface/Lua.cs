// Stand-in for LuaInterface's Lua (a Lua 5.1 state for .NET): hands each call on to an NLua state.
namespace LuaInterface
{
    /// <summary>
    /// One Lua state; .NET objects passed in are reachable from the script.
    /// </summary>
    public class Lua : System.IDisposable
    {
        private readonly NLua.Lua _lua = new NLua.Lua();

        /// <summary>
        /// Runs a chunk of Lua code and returns what it returns.
        /// </summary>
        public object[] DoString(string chunk)
        {
            return LuaFunction.Wrap(_lua.DoString(chunk));
        }

        /// <summary>
        /// The global function of that name, or null when there is none.
        /// </summary>
        public LuaFunction GetFunction(string fullPath)
        {
            NLua.LuaFunction function = _lua.GetFunction(fullPath);
            return function == null ? null : new LuaFunction(function);
        }

        /// <summary>
        /// Closes the Lua state.
        /// </summary>
        public void Dispose()
        {
            _lua.Dispose();
        }
    }
}
