// Stand-in for Revit's Document: an in-memory set of elements read from and saved to the stand-in's
// own XML model file (root <RevitModel activeView="id">, one child per element, tag = class name,
// coordinates in feet). Transactions snapshot it and roll back to the snapshot.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public enum ElementTypeGroup { FilledRegionType }

    public class Document
    {
        private static readonly Dictionary<string, Type> ElementClasses = typeof(Element).Assembly.GetTypes()
            .Where(t => typeof(Element).IsAssignableFrom(t)).ToDictionary(t => t.Name);

        private Dictionary<int, Element> elements = new Dictionary<int, Element>();
        private XElement root;
        private Snapshot open;

        internal Document(string path, ApplicationServices.Application application)
        {
            file = path;
            Application = application;
            root = XElement.Load(path);
            foreach (var x in root.Elements().ToList())
            {
                if (!ElementClasses.ContainsKey(x.Name.LocalName))
                    throw new Exceptions.ArgumentException(path + ": no element class " + x.Name.LocalName);
                x.Remove();
                Attach(x);
            }
        }

        public ApplicationServices.Application Application { get; }

        /// <summary>The saved model's file; empty for a project never saved (the model file says unsaved="true").</summary>
        public string PathName => (bool?)root.Attribute("unsaved") == true ? "" : file;

        private readonly string file;

        public string Title => Path.GetFileNameWithoutExtension(file);

        public Creation.Document Create => new Creation.Document(this);

        public bool IsModifiable => open != null;

        public Settings Settings => new Settings(this);

        /// <summary>A family document is one whose model file says family="true"; others are projects.</summary>
        internal bool IsFamilyDocument => (bool?)root.Attribute("family") == true;

        private FamilyManager familyManager;

        /// <summary>A family document's parameters; null for a project, as in Revit.</summary>
        public FamilyManager FamilyManager => IsFamilyDocument ? familyManager ?? (familyManager = new FamilyManager(this)) : null;

        /// <summary>The creation calls of a family document; Revit refuses them in a project.</summary>
        public Creation.FamilyItemFactory FamilyCreate => IsFamilyDocument ? new Creation.FamilyItemFactory(this)
            : throw new Exceptions.InvalidOperationException("The document is not a family document.");

        /// <summary>Brings the model's geometry up to date: the stand-in computes geometry when asked, so there is nothing to do.</summary>
        public void Regenerate() => CheckModifiable();

        /// <summary>Closes the document, saving it first when asked.</summary>
        public bool Close(bool saveModified = true)
        {
            if (open != null) throw new Exceptions.InvalidOperationException("A transaction is still open.");
            if (saveModified && PathName != "") Save();
            return true;
        }

        /// <summary>The view the model file marks active; UIDocument.ActiveView changes it.</summary>
        public View ActiveView
        {
            get => GetElement(new ElementId((int?)root.Attribute("activeView") ?? -1)) as View;
            internal set => root.SetAttributeValue("activeView", value.Id.IntegerValue);
        }

        internal IEnumerable<Element> Elements => elements.Values.OrderBy(e => e.Id.IntegerValue);

        public Element GetElement(Reference reference) => GetElement(reference.ElementId);

        public Element GetElement(string uniqueId) =>
            uniqueId != null && uniqueId.StartsWith("uid-") && int.TryParse(uniqueId.Substring(4), out int id) ? GetElement(new ElementId(id)) : null;

        public Element GetElement(ElementId id) => id != null && elements.TryGetValue(id.IntegerValue, out var e) ? e : null;

        public ElementId GetDefaultElementTypeId(ElementTypeGroup group) =>
            new ElementId((int?)root.Attribute("default" + group) ?? -1);

        public void SetDefaultElementTypeId(ElementTypeGroup group, ElementId id)
        {
            CheckModifiable();
            root.SetAttributeValue("default" + group, id.IntegerValue);
        }

        /// <summary>Loads a family: the stand-in reads the file's name only, and the family holds one
        /// symbol of that name. A Family element of that name that holds no symbol yet stands for what
        /// the file declares (category, parameters): loading fills it. False when the file is missing
        /// or the family is already loaded.</summary>
        public bool LoadFamily(string filename, out Family family)
        {
            family = null;
            if (string.IsNullOrEmpty(filename)) throw new Exceptions.ArgumentException("filename is empty");
            CheckModifiable();
            string file = filename.Replace('\\', Path.DirectorySeparatorChar);
            string name = Path.GetFileNameWithoutExtension(file);
            var declared = elements.Values.OfType<Family>().FirstOrDefault(f => f.Name == name);
            if (!File.Exists(file) || (declared != null && elements.Values.OfType<FamilySymbol>().Any(s => s.Family == declared))) return false;
            family = declared ?? (Family)Add(new XElement("Family", new XAttribute("name", name)));
            Add(new XElement("FamilySymbol", new XAttribute("name", name), new XAttribute("family", family.Id)));
            return true;
        }

        /// <summary>Deletes the element and, as Revit does, what depends on it: the elements it
        /// owns, hosts or types, and a family's symbols. Returns every id deleted.</summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            CheckModifiable();
            var deleted = new List<ElementId>();
            var pending = new Queue<ElementId>(new[] { elementId });
            while (pending.Count > 0)
            {
                var id = pending.Dequeue();
                if (!elements.Remove(id.IntegerValue)) continue;
                deleted.Add(id);
                foreach (var e in elements.Values.Where(e => Dependents.Any(a => (int?)e.X.Attribute(a) == id.IntegerValue)))
                    pending.Enqueue(e.Id);
            }
            return deleted;
        }

        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds) => elementIds.SelectMany(Delete).ToList();

        private static readonly string[] Dependents = { "view", "host", "type", "symbol", "family" };

        /// <summary>Loads one symbol of a family file: the family takes the file's name, the symbol the
        /// name asked for. False when the file is missing or the symbol is already loaded.</summary>
        public bool LoadFamilySymbol(string filename, string name, out FamilySymbol symbol)
        {
            symbol = null;
            CheckModifiable();
            string file = filename.Replace('\\', Path.DirectorySeparatorChar);
            string familyName = Path.GetFileNameWithoutExtension(file);
            if (!File.Exists(file)) return false;
            var family = elements.Values.OfType<Family>().FirstOrDefault(f => f.Name == familyName)
                ?? (Family)Add(new XElement("Family", new XAttribute("name", familyName)));
            if (elements.Values.OfType<FamilySymbol>().Any(s => s.Family == family && s.Name == name)) return false;
            symbol = (FamilySymbol)Add(new XElement("FamilySymbol", new XAttribute("name", name), new XAttribute("family", family.Id)));
            return true;
        }

        public void Save()
        {
            var saved = new XElement(root);
            saved.Add(Elements.Select(e => e.X));
            saved.Save(file);
        }

        /// <summary>Adds an element from its state, giving it the next id; as in Revit, the id of a
        /// deleted element is never given again (the model file keeps the next one).</summary>
        internal Element Add(XElement x)
        {
            CheckModifiable();
            int id = Math.Max((int?)root.Attribute("nextId") ?? 1, elements.Count == 0 ? 1 : elements.Keys.Max() + 1);
            root.SetAttributeValue("nextId", id + 1);
            x.ReplaceAttributes(new object[] { new XAttribute("id", id) }.Concat(x.Attributes().Where(a => a.Name != "id")).ToList());
            return Attach(x);
        }

        private Element Attach(XElement x)
        {
            var e = (Element)Activator.CreateInstance(ElementClasses[x.Name.LocalName], true);
            e.X = x;
            e.Document = this;
            elements[e.Id.IntegerValue] = e;
            return e;
        }

        internal void CheckModifiable()
        {
            if (!IsModifiable)
                throw new Exceptions.ModificationOutsideTransactionException("Attempt to modify the model outside of a transaction.");
        }

        internal void Begin()
        {
            if (open != null) throw new Exceptions.InvalidOperationException("A transaction is already open.");
            open = new Snapshot(this);
        }

        /// <summary>The document as it stood when the open transaction group started.</summary>
        private Snapshot group;

        internal void BeginGroup()
        {
            if (open != null || group != null) throw new Exceptions.InvalidOperationException("A transaction or group is already open.");
            group = new Snapshot(this);
        }

        internal void EndGroup(bool keep)
        {
            if (open != null) throw new Exceptions.InvalidOperationException("A transaction in the group is still open.");
            if (!keep) group.Restore(this);
            group = null;
        }

        internal void End(bool commit)
        {
            if (!commit) open.Restore(this);
            open = null;
        }

        /// <summary>The whole document as it stood when a transaction started.</summary>
        private class Snapshot
        {
            private readonly XElement root;
            private readonly List<(Element element, XElement state)> states;

            public Snapshot(Document doc)
            {
                root = new XElement(doc.root);
                states = doc.elements.Values.Select(e => (e, new XElement(e.X))).ToList();
            }

            public void Restore(Document doc)
            {
                doc.root = root;
                doc.elements = states.ToDictionary(s => s.element.Id.IntegerValue, s => s.element);
                foreach (var (element, state) in states) element.X = state;
            }
        }
    }
}
