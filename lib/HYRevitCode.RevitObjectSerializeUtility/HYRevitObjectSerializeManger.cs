using System;
using System.IO;
using System.Xml.Serialization;

namespace HYRevitCode.RevitObjectSerializeUtility
{
    /// <summary>
    /// Keeps a class in an XML file (System.Xml.Serialization): members of Revit types are left to
    /// the class's own [XmlIgnore] and text packers (CommonBase.ReflectionUtils.XmlXYZ).
    /// </summary>
    public class HYRevitObjectSerializeManger
    {
        /// <summary>Writes <paramref name="input"/> to the file; false, with the reason in
        /// <paramref name="exception"/>, when it can't. With <paramref name="catchException"/>
        /// false the reason is thrown instead.</summary>
        public bool TryWriteAPersistentClassByXML<T>(string path, T input, ref Exception exception, bool catchException)
        {
            try
            {
                using (var stream = File.Create(path))
                    new XmlSerializer(typeof(T)).Serialize(stream, input);
                return true;
            }
            catch (Exception ex) when (catchException)
            {
                exception = ex;
                return false;
            }
        }

        /// <summary>Reads the file into <paramref name="output"/>; false, leaving it as it was and
        /// with the reason in <paramref name="exception"/>, when there is no such file or it
        /// can't be read. With <paramref name="catchException"/> false the reason is thrown.</summary>
        public bool TryGetAPersistentClassByXML<T>(string path, ref T output, ref Exception exception, bool catchException)
        {
            try
            {
                using (var stream = File.OpenRead(path))
                    output = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                return true;
            }
            catch (Exception ex) when (catchException)
            {
                exception = ex;
                return false;
            }
        }
    }
}
