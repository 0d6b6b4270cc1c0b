using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace Torrozo.UI.RecipeEditor.ViewModel
{
    /// <summary>
    /// The recipe that the table editor shows: one row per parameter of the recipe format, one
    /// value per step of the recipe (/TableRecipeData/Step, the value in the step's attribute
    /// named by the parameter's ControlName). Edits are written back into the loaded recipe XML,
    /// which keeps everything else it holds.
    /// </summary>
    public class RecipeEditorControlViewModel : INotifyPropertyChanged
    {
        private XmlDocument _recipe;
        private string _barcode;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<RecipeParameterRow> Rows { get; private set; }

        public int StepCount { get; private set; }

        /// <summary>
        /// The step that the table brings into view, or -1 for none.
        /// </summary>
        public int CurrentStepNo { get; private set; }

        /// <summary>
        /// One text for each value outside its parameter's Min..Max.
        /// </summary>
        public ObservableCollection<string> Errors { get; private set; }

        /// <summary>
        /// True once a value or the barcode was changed after the last load.
        /// </summary>
        public bool IsModified { get; private set; }

        /// <summary>
        /// The user recorded as the recipe's last editor (LastModifiedBy) in the content given back.
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// The recipe's Barcode attribute.
        /// </summary>
        public string Barcode
        {
            get { return _barcode; }
            set
            {
                _barcode = value;
                IsModified = true;
                OnPropertyChanged("Barcode");
            }
        }

        public RecipeEditorControlViewModel()
        {
            Rows = new ObservableCollection<RecipeParameterRow>();
            Errors = new ObservableCollection<string>();
            CurrentStepNo = -1;
        }

        /// <summary>
        /// Shows the recipe content in the layout of the format; the recipe is then unmodified.
        /// </summary>
        public void LoadRecipe(string format, string content, int currentStepNo)
        {
            var formatDoc = new XmlDocument();
            formatDoc.LoadXml(format);
            var recipe = new XmlDocument { PreserveWhitespace = true };
            recipe.LoadXml(content);
            var steps = recipe.SelectNodes("/TableRecipeData/Step").Cast<XmlElement>().ToList();

            var rows = new ObservableCollection<RecipeParameterRow>();
            foreach (XmlElement catalog in formatDoc.SelectNodes("/TableRecipeFormat/Catalog"))
            {
                string catalogName = catalog.GetAttribute("DisplayName");
                foreach (XmlElement group in catalog.SelectNodes("Group"))
                {
                    string groupName = group.GetAttribute("DisplayName");
                    foreach (XmlElement parameter in group.SelectNodes("Step"))
                    {
                        var row = new RecipeParameterRow
                        {
                            CatalogName = catalogName,
                            GroupName = groupName,
                            DisplayName = parameter.GetAttribute("DisplayName"),
                            ControlName = parameter.GetAttribute("ControlName"),
                            Min = ParseBound(parameter.GetAttribute("Min")),
                            Max = ParseBound(parameter.GetAttribute("Max")),
                        };
                        foreach (var step in steps)
                            row.Values.Add(step.GetAttribute(row.ControlName));
                        row.Values.CollectionChanged += Values_CollectionChanged;
                        rows.Add(row);
                        catalogName = "";
                        groupName = "";
                    }
                }
            }

            _recipe = recipe;
            _barcode = recipe.DocumentElement.GetAttribute("Barcode");
            StepCount = steps.Count;
            CurrentStepNo = currentStepNo;
            Rows = rows;
            IsModified = false;
            Validate();
            OnPropertyChanged("Barcode");
            OnPropertyChanged("Rows");
        }

        /// <summary>
        /// The loaded recipe XML with the values as edited.
        /// </summary>
        public string GetRecipeContentString()
        {
            var steps = _recipe.SelectNodes("/TableRecipeData/Step").Cast<XmlElement>().ToList();
            foreach (var row in Rows)
            {
                for (int i = 0; i < steps.Count; i++)
                {
                    // An attribute the step lacks is added only once it gets a value.
                    if (steps[i].HasAttribute(row.ControlName) || row.Values[i] != "")
                        steps[i].SetAttribute(row.ControlName, row.Values[i]);
                }
            }
            if (_recipe.DocumentElement.HasAttribute("Barcode") || !string.IsNullOrEmpty(_barcode))
                _recipe.DocumentElement.SetAttribute("Barcode", _barcode);
            if (User != null)
                _recipe.DocumentElement.SetAttribute("LastModifiedBy", User);
            return _recipe.OuterXml;
        }

        private static double? ParseBound(string text)
        {
            double value;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : (double?)null;
        }

        private void Values_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IsModified = true;
            Validate();
        }

        private void Validate()
        {
            Errors.Clear();
            foreach (var row in Rows.Where(r => r.Min.HasValue || r.Max.HasValue))
            {
                for (int i = 0; i < row.Values.Count; i++)
                {
                    double value;
                    if (!double.TryParse(row.Values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                        || value < (row.Min ?? double.MinValue) || value > (row.Max ?? double.MaxValue))
                    {
                        Errors.Add(string.Format("Step {0}, {1}: \"{2}\" is not a number from {3} to {4}.",
                            i + 1, row.DisplayName, row.Values[i], row.Min, row.Max));
                    }
                }
            }
        }

        private void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }
    }
}
