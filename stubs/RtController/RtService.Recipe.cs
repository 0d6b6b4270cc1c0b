// Stand-in for the tool's runtime controller (RT): its recipe service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Torrozo.Hestia.Common;
using Torrozo.Hestia.Common.Interface;

namespace RtController
{
    /// <summary>
    /// The recipes of each module as "name.rcp" files under the module's folder of the recipe
    /// folder (ModuleName.ALL is the recipe folder itself, so it holds every module's recipes).
    /// A recipe or folder name is a path with '\' between its parts; empty parts are dropped, so
    /// "\\A\B" and "A\B" name the same recipe.
    /// </summary>
    public partial class RtService : IRecipeService
    {
        private const string RecipeExtension = ".rcp";

        private string ModuleFolder(ModuleName module)
        {
            string folder = module == ModuleName.ALL ? _state.RecipeFolder : Path.Combine(_state.RecipeFolder, module.ToString());
            Directory.CreateDirectory(folder);
            return folder;
        }

        private string FolderPath(ModuleName module, string name)
        {
            var parts = (name ?? "").Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            return Path.Combine(ModuleFolder(module), string.Join(Path.DirectorySeparatorChar.ToString(), parts));
        }

        private string RecipePath(ModuleName module, string name)
        {
            return FolderPath(module, name) + RecipeExtension;
        }

        public string LoadRecipe(ModuleName module, string recipeName)
        {
            lock (_state.Locker)
            {
                return File.ReadAllText(RecipePath(module, recipeName));
            }
        }

        /// <summary>
        /// The name and content of the recipe of the last recipe run, or null before any run.
        /// </summary>
        public Tuple<string, string> LoadRunTimeRecipeInfo(ModuleName module)
        {
            lock (_state.Locker)
            {
                var run = _state.RecipeRuns.LastOrDefault();
                if (run == null)
                    return null;
                string path = RecipePath(module, run.RecipeName);
                return Tuple.Create(run.RecipeName, File.Exists(path) ? File.ReadAllText(path) : null);
            }
        }

        /// <summary>
        /// The full names of all recipes of the module.
        /// </summary>
        public IEnumerable<string> GetRecipes(ModuleName module, bool includeUsedRecipe)
        {
            lock (_state.Locker)
            {
                string folder = ModuleFolder(module);
                return Directory.GetFiles(folder, "*" + RecipeExtension, SearchOption.AllDirectories)
                    .Select(f => RecipeName(folder, f)).OrderBy(n => n, StringComparer.OrdinalIgnoreCase).ToList();
            }
        }

        private static string RecipeName(string moduleFolder, string file)
        {
            string name = file.Substring(moduleFolder.Length + 1, file.Length - moduleFolder.Length - 1 - RecipeExtension.Length);
            return name.Replace(Path.DirectorySeparatorChar, '\\');
        }

        /// <summary>
        /// The module's recipes as &lt;Folder Name=""&gt; holding a &lt;Folder Name="full\path"&gt; for each
        /// folder and a &lt;File Name="full\path"/&gt; for each recipe, folders first, each by name.
        /// </summary>
        public string GetXmlRecipeList(ModuleName module, bool includeUsedRecipe)
        {
            lock (_state.Locker)
            {
                var root = new XElement("Folder", new XAttribute("Name", ""));
                AddFolderItems(root, ModuleFolder(module), "");
                return root.ToString(SaveOptions.DisableFormatting);
            }
        }

        private static void AddFolderItems(XElement element, string folder, string prefix)
        {
            foreach (var child in Directory.GetDirectories(folder).OrderBy(d => d, StringComparer.OrdinalIgnoreCase))
            {
                string name = prefix + Path.GetFileName(child);
                var childElement = new XElement("Folder", new XAttribute("Name", name));
                AddFolderItems(childElement, child, name + "\\");
                element.Add(childElement);
            }
            foreach (var file in Directory.GetFiles(folder, "*" + RecipeExtension).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
                element.Add(new XElement("File", new XAttribute("Name", prefix + Path.GetFileNameWithoutExtension(file))));
        }

        /// <summary>
        /// The name of the first recipe whose Barcode attribute is the barcode, or "" if none.
        /// </summary>
        public string GetRecipeByBarcode(ModuleName module, string barcode)
        {
            lock (_state.Locker)
            {
                foreach (var name in GetRecipes(module, false))
                {
                    if ((string)XDocument.Parse(LoadRecipe(module, name)).Root.Attribute("Barcode") == barcode)
                        return name;
                }
                return "";
            }
        }

        public bool DeleteRecipe(ModuleName module, string recipeName)
        {
            lock (_state.Locker)
            {
                string path = RecipePath(module, recipeName);
                if (!File.Exists(path))
                    return false;
                File.Delete(path);
                return true;
            }
        }

        /// <summary>
        /// Stores a new recipe; false if one of that name exists.
        /// </summary>
        public bool SaveAsRecipe(ModuleName module, string recipeName, string recipeContent)
        {
            lock (_state.Locker)
            {
                if (File.Exists(RecipePath(module, recipeName)))
                    return false;
                return SaveRecipe(module, recipeName, recipeContent);
            }
        }

        /// <summary>
        /// Stores the recipe, replacing one of that name.
        /// </summary>
        public bool SaveRecipe(ModuleName module, string recipeName, string recipeContent)
        {
            lock (_state.Locker)
            {
                string path = RecipePath(module, recipeName);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, recipeContent);
                return true;
            }
        }

        /// <summary>
        /// False if the recipe does not exist or the new name is taken.
        /// </summary>
        public bool RenameRecipe(ModuleName module, string oldName, string newName)
        {
            lock (_state.Locker)
            {
                string from = RecipePath(module, oldName);
                string to = RecipePath(module, newName);
                if (!File.Exists(from) || File.Exists(to))
                    return false;
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Move(from, to);
                return true;
            }
        }

        /// <summary>
        /// False if the folder exists already.
        /// </summary>
        public bool CreateFolder(ModuleName module, string folderName)
        {
            lock (_state.Locker)
            {
                string path = FolderPath(module, folderName);
                if (Directory.Exists(path))
                    return false;
                Directory.CreateDirectory(path);
                return true;
            }
        }

        /// <summary>
        /// Deletes the folder with all it holds; false if it does not exist.
        /// </summary>
        public bool DeleteFolder(ModuleName module, string folderName)
        {
            lock (_state.Locker)
            {
                string path = FolderPath(module, folderName);
                if (!Directory.Exists(path))
                    return false;
                Directory.Delete(path, true);
                return true;
            }
        }

        /// <summary>
        /// False if the folder does not exist or the new name is taken.
        /// </summary>
        public bool RenameFolder(ModuleName module, string oldName, string newName)
        {
            lock (_state.Locker)
            {
                string from = FolderPath(module, oldName);
                string to = FolderPath(module, newName);
                if (!Directory.Exists(from) || Directory.Exists(to))
                    return false;
                Directory.Move(from, to);
                return true;
            }
        }

        public string GetRecipeFormatXml(ModuleName module)
        {
            return _state.RecipeFormat;
        }

        public string GetRecipeTemplate(ModuleName module)
        {
            return _state.RecipeTemplate;
        }
    }
}
