using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Torrozo.Core.Util;

namespace Torrozo.Hestia.UI.Config
{
    /// <summary>
    /// The program's own config files, read from the Config folder beside the program.
    /// </summary>
    public class SystemConfigManager : Singleton<SystemConfigManager>
    {
        private const string MonitorDataFile = "MonitorDataList.xml";

        /// <summary>
        /// The data that the process charts show, from MonitorDataList.xml: (key, English name,
        /// Chinese name, shown at first) for each &lt;Item Key="" NameEn="" NameZh="" Visible=""/&gt;.
        /// </summary>
        public List<Tuple<string, string, string, bool>> GetMonitorDataList()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", MonitorDataFile);
            return XDocument.Load(file).Root.Elements("Item").Select(e => Tuple.Create(
                (string)e.Attribute("Key"), (string)e.Attribute("NameEn"), (string)e.Attribute("NameZh"),
                (bool?)e.Attribute("Visible") ?? true)).ToList();
        }
    }
}
