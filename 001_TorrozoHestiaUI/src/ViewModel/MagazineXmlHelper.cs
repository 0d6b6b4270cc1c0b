/*
 * Keeps one magazine config XDocument in memory. Init replaces it from the runtime's text, and
 * GetContent turns it back into text. Edits change that document in place, and GetContent must be
 * called afterwards to pass them on. Every lookup goes through Find, which matches a MagazineType
 * by its Id attribute. The editing methods return false with a reason in message when an id is
 * missing or already taken, and an empty message when they succeed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Torrozo.Core.Equipment.MagazineDefine;

namespace Torrozo.Hestia.UI.ViewModel
{
    /// <summary>
    /// Reads and edits the magazine config XML that the runtime keeps:
    /// &lt;MagazineConfig CurrentMagazineId=""&gt; with one &lt;MagazineType Id="" Name="" Slot=""&gt;
    /// for each type, holding its recipe items as &lt;Item Id="" Value=""/&gt;.
    /// </summary>
    public class MagazineXmlHelper
    {
        /// <summary>
        /// Starts with an empty root, so calls made before Init work on an empty config instead of
        /// failing on a null document.
        /// </summary>
        private XDocument _doc = new XDocument(new XElement("MagazineConfig"));

        /// <summary>
        /// An empty content starts an empty config.
        /// </summary>
        public void Init(string xml)
        {
            // If XDocument.Parse throws on malformed text, the assignment does not happen and the
            // previous document stays in use.
            _doc = string.IsNullOrEmpty(xml) ? new XDocument(new XElement("MagazineConfig")) : XDocument.Parse(xml);
        }

        public string GetContent()
        {
            return _doc.ToString();
        }

        public string GetCurrentMagazineId()
        {
            // A root with no CurrentMagazineId attribute gives "" rather than null.
            return (string)_doc.Root.Attribute("CurrentMagazineId") ?? "";
        }

        public void SetCurrentMagazineId(string id)
        {
            _doc.Root.SetAttributeValue("CurrentMagazineId", id);
        }

        public List<MagazineType> GetAllMagazineType()
        {
            // A type with no Slot attribute reads as 0. Description and the Item children are not
            // carried into MagazineType.
            return _doc.Root.Elements("MagazineType").Select(e => new MagazineType
            {
                Id = (string)e.Attribute("Id"),
                Name = (string)e.Attribute("Name"),
                Slot = (int?)e.Attribute("Slot") ?? 0,
            }).ToList();
        }

        /// <summary>
        /// The recipe of the type with that id, or null.
        /// </summary>
        public MagazineNodeItem GetRecipe(string typeId)
        {
            return ToNode(Find(typeId));
        }

        /// <summary>
        /// The first recipe with that display name, or null.
        /// </summary>
        public MagazineNodeItem GetRecipeByName(string name)
        {
            // Add checks only Id, so display names can repeat. When they do, the type that comes
            // first in document order wins.
            return ToNode(_doc.Root.Elements("MagazineType").FirstOrDefault(e => (string)e.Attribute("Name") == name));
        }

        public bool Add(string id, string displayName, string description, int slot, out string message)
        {
            message = "";
            // Only the id has to be unique. Adding "T1" twice fails the second time with the
            // message below.
            if (Find(id) != null)
            {
                message = string.Format("Magazine type {0} exists already.", id);
                return false;
            }
            // New types go at the end of the root, so document order follows the order in which
            // types were added.
            _doc.Root.Add(new XElement("MagazineType", new XAttribute("Id", id), new XAttribute("Name", displayName),
                new XAttribute("Slot", slot), new XAttribute("Description", description)));
            return true;
        }

        public bool Update(string id, string displayName, out string message)
        {
            // The Find overload fills message, so callers get "does not exist" without building it
            // here.
            var element = Find(id, out message);
            if (element == null)
                return false;
            element.SetAttributeValue("Name", displayName);
            return true;
        }

        public bool Delete(string id, out string message)
        {
            var element = Find(id, out message);
            if (element == null)
                return false;
            element.Remove();
            return true;
        }

        /// <summary>
        /// Adds a copy of the type srcId under newId, with " Copy" after its name.
        /// </summary>
        public bool Copy(string srcId, string newId, out string message)
        {
            var element = Find(srcId, out message);
            if (element == null)
                return false;
            if (Find(newId) != null)
            {
                message = string.Format("Magazine type {0} exists already.", newId);
                return false;
            }
            // The XElement copy constructor copies the whole subtree, so the Item children and
            // Description come with the copy.
            var copy = new XElement(element);
            copy.SetAttributeValue("Id", newId);
            // A source named "Tray A" gives "Tray A Copy", and copying that copy again gives "Tray
            // A Copy Copy".
            copy.SetAttributeValue("Name", (string)element.Attribute("Name") + " Copy");
            _doc.Root.Add(copy);
            return true;
        }

        /// <summary>
        /// Sets the value of one recipe item of the type with that id; the item "Slot" is the
        /// type's slot count and must be a whole number.
        /// </summary>
        public bool UpdateProductInfo(string name, string itemId, string value, out string message)
        {
            // The name parameter is matched against Id, not against the Name attribute.
            var element = Find(name, out message);
            if (element == null)
                return false;
            // "Slot" is stored as the type's attribute and never as an Item. A value of "12" sets
            // Slot="12", while "12.5" fails here with a message.
            if (itemId == "Slot")
            {
                int slot;
                if (!int.TryParse(value, out slot))
                {
                    message = string.Format("Slot {0} is not a whole number.", value);
                    return false;
                }
                element.SetAttributeValue("Slot", slot);
                return true;
            }
            // An item id that is not there yet is added, so this method both creates and updates
            // items.
            var item = element.Elements("Item").FirstOrDefault(e => (string)e.Attribute("Id") == itemId);
            if (item == null)
                element.Add(new XElement("Item", new XAttribute("Id", itemId), new XAttribute("Value", value)));
            else
                item.SetAttributeValue("Value", value);
            return true;
        }

        private XElement Find(string id)
        {
            return _doc.Root.Elements("MagazineType").FirstOrDefault(e => (string)e.Attribute("Id") == id);
        }

        private XElement Find(string id, out string message)
        {
            var element = Find(id);
            // The message is empty on success, so callers can show it without checking the result
            // first.
            message = element == null ? string.Format("Magazine type {0} does not exist.", id) : "";
            return element;
        }

        private static MagazineNodeItem ToNode(XElement element)
        {
            if (element == null)
                return null;
            var node = new MagazineNodeItem
            {
                Name = (string)element.Attribute("Id"),
                DisplayName = (string)element.Attribute("Name"),
                Slot = (int?)element.Attribute("Slot") ?? 0,
            };
            foreach (var item in element.Elements("Item"))
                node.Items[(string)item.Attribute("Id")] = (string)item.Attribute("Value");
            return node;
        }
    }
}
