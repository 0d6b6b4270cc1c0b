// Stand-in for the tool's runtime controller (RT): the state it keeps in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Torrozo.Core.RT.Event;
using Torrozo.Core.UI.ControlDataContext;
using Torrozo.Hestia.Common;

namespace RtController
{
    /// <summary>
    /// What the stand-in knows: data values ("module.Name"), config values ("Group_Item") and the
    /// operations it received. Data and config are seeded from Data/State.xml, the magazine config
    /// from Data/MagazineConfig.xml.
    /// </summary>
    public class RtState
    {
        public readonly object Locker = new object();

        public Dictionary<string, object> Data { get; private set; }

        public Dictionary<string, object> Config { get; private set; }

        public List<Tuple<string, object[]>> Operations { get; private set; }

        /// <summary>
        /// The recipe runs, with the samples recorded for each run's id.
        /// </summary>
        public List<DataLogItem> RecipeRuns { get; private set; }

        public Dictionary<string, List<HistoryDataItem>> RunData { get; private set; }

        public List<LeakCheckResultItem> LeakChecks { get; private set; }

        public string MagazineXml { get; set; }

        /// <summary>
        /// The folder of the recipes: one folder per module, each recipe a "name.rcp" file, its
        /// folders as folders. It is a working copy of Data/Recipes made for this state, so that
        /// edits leave the shipped files as they are.
        /// </summary>
        public string RecipeFolder { get; private set; }

        public string RecipeFormat { get; private set; }

        public string RecipeTemplate { get; private set; }

        public RtState(string seedFile)
        {
            Data = new Dictionary<string, object>();
            Config = new Dictionary<string, object>();
            Operations = new List<Tuple<string, object[]>>();
            RecipeRuns = new List<DataLogItem>();
            RunData = new Dictionary<string, List<HistoryDataItem>>();
            LeakChecks = new List<LeakCheckResultItem>();
            if (File.Exists(seedFile))
                Seed(XDocument.Load(seedFile));
            // The magazine config (magazine types and their recipes) is a file of its own beside the
            // seed file.
            string magazineFile = Path.Combine(Path.GetDirectoryName(seedFile), "MagazineConfig.xml");
            if (File.Exists(magazineFile))
                MagazineXml = File.ReadAllText(magazineFile);
        }

        /// <summary>
        /// Reads the recipe format and template of the data folder and copies its Recipes folder
        /// to a new folder under the temp folder.
        /// </summary>
        public void LoadRecipes(string dataFolder)
        {
            RecipeFormat = File.ReadAllText(Path.Combine(dataFolder, "RecipeFormat.xml"));
            RecipeTemplate = File.ReadAllText(Path.Combine(dataFolder, "RecipeTemplate.xml"));
            RecipeFolder = Path.Combine(Path.GetTempPath(), "RtController", Guid.NewGuid().ToString("N"));
            CopyFolder(Path.Combine(dataFolder, "Recipes"), RecipeFolder);
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (var folder in Directory.GetDirectories(from))
                CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
        }

        /// <summary>
        /// Each element is &lt;Data|Config Key="" Type="" Value=""/&gt;; Type is a plain type name
        /// (bool, int, double, string), List&lt;EventItem&gt; (error events, their descriptions split
        /// at ';') or a data contract class of Torrozo.Core, made new with the members
        /// that Value sets ("Name=value;Name=value").
        /// </summary>
        private void Seed(XDocument doc)
        {
            foreach (var element in doc.Root.Elements())
            {
                var target = element.Name.LocalName == "Config" ? Config : Data;
                string key = (string)element.Attribute("Key");
                object value = MakeValue((string)element.Attribute("Type"), (string)element.Attribute("Value"));
                // A device made new is named after the last part of its key, the name its
                // operations carry.
                var deviceName = value.GetType().GetProperty("DeviceName");
                if (deviceName != null && deviceName.GetValue(value, null) == null)
                    deviceName.SetValue(value, key.Substring(key.LastIndexOf('.') + 1), null);
                target[key] = value;
            }
        }

        public static object MakeValue(string typeName, string value)
        {
            switch (typeName)
            {
                case "bool": return bool.Parse(value);
                case "int": return int.Parse(value, CultureInfo.InvariantCulture);
                case "double": return double.Parse(value, CultureInfo.InvariantCulture);
                case "string": return value ?? "";
                case "bool[]": return Array.ConvertAll(value.Split(','), bool.Parse);
                case "List<EventItem>": return value.Split(';').Select(d => new EventItem { Level = EventLevel.Error, Source = "RT", Description = d }).ToList();
            }
            var type = typeof(ModuleName).Assembly.GetType(typeName, true);
            object instance = Activator.CreateInstance(type);
            // A data contract's Value, where given, sets its members: "Name=value;Name=value".
            foreach (var item in (value ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var pair = item.Split('=');
                var member = type.GetProperty(pair[0]);
                member.SetValue(instance, Convert.ChangeType(pair[1], member.PropertyType, CultureInfo.InvariantCulture), null);
            }
            return instance;
        }

        /// <summary>
        /// Writes a config value, keeping the type of the value it replaces.
        /// </summary>
        public void SetConfig(string key, object value)
        {
            lock (Locker)
            {
                object old;
                if (Config.TryGetValue(key, out old) && old != null && value != null && old.GetType() != value.GetType())
                    value = Convert.ChangeType(value, old.GetType(), CultureInfo.InvariantCulture);
                Config[key] = value;
            }
        }
    }
}
