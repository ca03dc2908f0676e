using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace CommonBase
{
    /// <summary>Data the windows bind to: tells them when a value changes.</summary>
    public abstract class NotifyData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Settings kept in one XML file beside the saved model, named after the model and the
    /// settings class (MODEL.CLASS.xml).
    /// </summary>
    public abstract class ModelSettings : NotifyData
    {
        /// <summary>The folder of the saved model.</summary>
        [XmlIgnore]
        public string RevitModelPath { get; set; }

        /// <summary>The saved model's name.</summary>
        [XmlIgnore]
        public string RevitProName { get; set; }

        private string FilePath => Path.Combine(RevitModelPath, RevitProName + "." + GetType().Name + ".xml");

        /// <summary>
        /// Finds the saved model's folder and name; false, with a notice when
        /// <paramref name="showMessage"/>, when the model has not been saved.
        /// </summary>
        public bool GetRevitModelPath(Document doc, ExternalCommandData commandData, bool showMessage = false)
        {
            if (string.IsNullOrEmpty(doc.PathName))
            {
                if (showMessage)
                    TaskDialog.Show("系统提示", "您当前文件未保存，请先保存");
                return false;
            }
            RevitModelPath = Path.GetDirectoryName(doc.PathName);
            RevitProName = doc.Title;
            return true;
        }

        /// <summary>Reads the file into these settings; the defaults stay when there is no file yet.
        /// False when the file can't be read.</summary>
        public bool LoadData()
        {
            if (!File.Exists(FilePath))
                return true;
            try
            {
                object saved;
                using (var stream = File.OpenRead(FilePath))
                    saved = new XmlSerializer(GetType()).Deserialize(stream);
                foreach (PropertyInfo p in GetType().GetProperties().Where(p => p.CanWrite && !p.IsDefined(typeof(XmlIgnoreAttribute))))
                    p.SetValue(this, p.GetValue(saved));
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        public void SaveData()
        {
            using (var stream = File.Create(FilePath))
                new XmlSerializer(GetType()).Serialize(stream, this);
        }
    }
}
