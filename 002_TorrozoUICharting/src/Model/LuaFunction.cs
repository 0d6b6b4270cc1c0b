/*
 * Evaluates a user-written Lua expression position by position over several float series.
 * CalcFunction defines the script as a global Lua function named LuaFunction, with the series
 * names as its parameters, and then loads the driver CombinatePrint built by TemplateFunction. The
 * driver steps through all input arrays together and collects each result into a Lua table, which
 * is converted back to float[]. Each call uses its own Lua state, and any failure is logged and
 * yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LuaInterface;
using DataAnalysisControl.Core;

namespace Torrozo.UI.Charting.Model
{
    public class LuaFunction
    {
        public static float[] CalcFunction(string function, List<KeyValuePair<string, float[]>> dataList, string deviceName)
        {
            Lua lua = null;
            try
            {
                function = function.Replace("//", "--");
                List<string> names = new List<string>();

                // Lua would read a dot as table access, so each key is rewritten with underscores
                // in both the parameter list and the script text. For keys "A.x" and "B.y", the
                // body "return A.x + B.y" becomes "return A_x + B_y" inside "LuaFunction =
                // function (A_x,B_y) ... end".
                foreach (var data in dataList)
                {
                    string newname = data.Key.Replace(".", "_");
                    names.Add(newname);
                    function = function.Replace(data.Key, newname);
                }

                lua = new Lua();
                string luaFunction = string.Format("LuaFunction = function ({1})\n\n{2}  \nend",
                    deviceName, string.Join(",", names.ToArray()), function);
                lua.DoString(luaFunction);

                var templateFunction = TemplateFunction(dataList.Count);
                lua.DoString(templateFunction);
                LuaInterface.LuaFunction f = lua.GetFunction("CombinatePrint");

                // The arrays are passed in list order, which matches the parameter order built
                // above. The values in the returned Lua table come back as doubles and are
                // narrowed to float.
                object[] param = (from t in dataList select t.Value).ToArray();
                object[] res = f.Call(param);
                var array = (res[0] as LuaTable).Values.Cast<double>().ToArray();
                float[] floatarray = new float[array.Length];
                for (int i = 0; i < floatarray.Length; i++)
                    floatarray[i] = (float)array[i];
                return floatarray;
            }
            catch (Exception exception)
            {
                CONTEXT.WriteLog(exception, string.Format("计算虚拟变量{0}发生异常", deviceName));
                return null;
            }
            finally
            {
                // The Lua state holds native memory, so it is closed after each calculation.
                if (lua != null)
                    lua.Dispose();
            }
        }

        /// <summary>
        /// 调用动态方法库
        /// </summary>
        /// <param name="paramCount"></param>
        /// <returns></returns>
        private static string TemplateFunction(int paramCount)
        {
            // For paramCount 2 the generated text is roughly: function CombinatePrint(...) packs
            // its arguments and takes enumerators e1 and e2. Then, while e1:MoveNext(), if
            // e2:MoveNext() it sets t[i]=LuaFunction(e1.Current,e2.Current) and i=i+1. Finally it
            // returns t.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("      function CombinatePrint(...)  ");
            strBuilder.Append("local t = {  }     ");
            strBuilder.Append("local arg = table.pack(...); local n = arg.n; ");

            //参数使用
            for (int index = 1; index <= paramCount; index++)
            {
                strBuilder.AppendFormat("local e{0} = arg[{0}]:GetEnumerator() ", index);
            }

            strBuilder.Append("local i=1 ");
            // A pass in which any later enumerator is exhausted stores nothing, so the result is
            // as long as the shortest input. With an empty dataList no e1 exists, Lua raises an
            // error and CalcFunction returns null.
            strBuilder.Append("while  e1:MoveNext() do ");
            for (int index = 2; index <= paramCount; index++)
            {
                strBuilder.AppendFormat("\tif e{0}:MoveNext() then ", index);
            }

            //e1.Current,e2.Current,
            string current = "";
            for (int index = 1; index <= paramCount; index++)
            {
                if (current != "") current += ",";
                current += string.Format("e{0}.Current", index);
            }

            strBuilder.Append("\t\tt[i]= LuaFunction(" + current + ")  ");
            strBuilder.Append("\t\ti = i+1 ");
            for (int index = 2; index <= paramCount; index++)
            {
                strBuilder.Append("\tend ");
            }
            strBuilder.Append(" end ");

            strBuilder.Append(" return   t ");
            strBuilder.Append(" end  ");
            return strBuilder.ToString();
        }
    }
}
