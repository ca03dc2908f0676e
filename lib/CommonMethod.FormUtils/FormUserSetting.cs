using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace CommonMethod.FormUtils
{
    /// <summary>
    /// A window's choices kept for the user, not for the model: one XML file per setting name,
    /// &lt;Settings&gt;&lt;Item key="..." value="..."/&gt;...&lt;/Settings&gt;, in the user's application
    /// data (HongYe\FormUserSetting, then the optional sub-folder). A value never written, or one
    /// that does not read as its type, gives the caller's default.
    /// </summary>
    public class FormUserSetting
    {
        private readonly string file;

        /// <param name="settingName">The name the window keeps its choices under.</param>
        /// <param name="subFolder">A sub-folder of the store; empty for none.</param>
        public FormUserSetting(string settingName, string subFolder)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "HongYe", "FormUserSetting", subFolder ?? "");
            file = Path.Combine(folder, settingName + ".xml");
        }

        public bool ReadValueBool(string key, bool defaultValue)
        {
            return bool.TryParse(Read(key), out bool value) ? value : defaultValue;
        }

        public int ReadValueInt(string key, int defaultValue)
        {
            return int.TryParse(Read(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
        }

        public void WriteValue(string key, bool value)
        {
            Write(key, value.ToString());
        }

        public void WriteValue(string key, int value)
        {
            Write(key, value.ToString(CultureInfo.InvariantCulture));
        }

        private XElement Load()
        {
            try
            {
                return File.Exists(file) ? XElement.Load(file) : new XElement("Settings");
            }
            catch (System.Xml.XmlException)
            {
                return new XElement("Settings");
            }
        }

        private string Read(string key)
        {
            return (string)Load().Elements("Item").FirstOrDefault(x => (string)x.Attribute("key") == key)?.Attribute("value");
        }

        private void Write(string key, string value)
        {
            XElement root = Load();
            XElement item = root.Elements("Item").FirstOrDefault(x => (string)x.Attribute("key") == key);
            if (item == null)
                root.Add(item = new XElement("Item", new XAttribute("key", key)));
            item.SetAttributeValue("value", value);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            root.Save(file);
        }
    }
}
