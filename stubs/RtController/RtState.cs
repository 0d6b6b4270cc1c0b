// Stand-in for the tool's runtime controller (RT): the state it keeps in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Torrozo.Core.UI.ControlDataContext;
using Torrozo.Hestia.Common;

namespace RtController
{
    /// <summary>
    /// What the stand-in knows: data values ("module.Name"), config values ("Group_Item") and the
    /// operations it received. Data and config are seeded from Data/State.xml.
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
        /// (bool, int, double, string) or a data contract class of Torrozo.Core, made new.
        /// </summary>
        private void Seed(XDocument doc)
        {
            foreach (var element in doc.Root.Elements())
            {
                var target = element.Name.LocalName == "Config" ? Config : Data;
                target[(string)element.Attribute("Key")] = MakeValue((string)element.Attribute("Type"), (string)element.Attribute("Value"));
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
            }
            var type = typeof(ModuleName).Assembly.GetType(typeName, true);
            return Activator.CreateInstance(type);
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
