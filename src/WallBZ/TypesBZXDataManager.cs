/*
 * Saves and loads wall design results as XML files in a folder placed beside the saved project
 * file. The nested TypesBaseBZ lists round-trip through WriteXData and ReadXData on
 * TypesBZData.xml, while the WallCalData overload only writes, to HybarCalData.xml. Both path
 * helpers create the folder on demand. Each method returns the serializer call's result as its
 * success flag.
 */
using Autodesk.Revit.DB;
using HYCodeBase.ObjectPersistentSuit;
using HYRevitCode.RevitObjectSerializeUtility;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using WallDesign.WallBZ.BZNumber;
using WallDesign.WallBZ.TypesBZ;

namespace WallDesign.WallBZ
{
    public class TypesBZXDataManager
    {
        /// <summary>
        /// Results are written as XML under a folder named after the project file, with "_DrabeNix"
        /// appended, beside it.
        /// </summary>
        public static bool WriteXData(Document doc, List<List<TypesBaseBZ>> lstLstBZData)
        {
            HYRevitObjectSerializeManger manger = new HYRevitObjectSerializeManger();
            System.Exception ex = null;
            string path = GetPath(doc);
            return manger.TryWriteAPersistentClassByXML(path, lstLstBZData, ref ex, true);
        }

        /// <summary>
        /// Fills lstLstBZData from the same file that the TypesBaseBZ WriteXData targets, so a read
        /// sees only what that write saved.
        /// </summary>
        public static bool ReadXData(Document doc, ref List<List<TypesBaseBZ>> lstLstBZData)
        {
            string path = GetPath(doc);
            HYRevitObjectSerializeManger manger = new HYRevitObjectSerializeManger();
            System.Exception ex = null;
            return manger.TryGetAPersistentClassByXML<List<List<TypesBaseBZ>>>(path, ref lstLstBZData, ref ex, true);
        }

        private static string GetPath(Document doc)
        {
            string jsonFileName = doc.PathName;
            // An unsaved document has an empty PathName, so no folder can be derived and an empty
            // path is returned.
            if (string.IsNullOrEmpty(jsonFileName))
                return string.Empty;
            // For example, a project at D:\Proj\Tower.rvt gives the folder D:\Proj\Tower_DrabeNix
            // and the file D:\Proj\Tower_DrabeNix\TypesBZData.xml.
            string dir = Path.Combine(Path.GetDirectoryName(jsonFileName), Path.GetFileNameWithoutExtension(jsonFileName) + "_DrabeNix");
            if (!Directory.Exists(dir))
            {
                try
                {
                    Directory.CreateDirectory(dir);
                }
                catch (System.Exception)
                {
                    return string.Empty;
                }
            }
            return Path.Combine(dir, "TypesBZData.xml");
        }

        //HybarCalData
        public static bool WriteXData(Document doc, List<WallCalData> lstTestData)
        {
            HYRevitObjectSerializeManger manger = new HYRevitObjectSerializeManger();
            System.Exception ex = null;
            string path = GetPath2(doc);
            return manger.TryWriteAPersistentClassByXML(path, lstTestData, ref ex, true);
        }
        /// <summary>
        /// Builds the same folder as GetPath but names the file HybarCalData.xml, so both result
        /// sets sit side by side.
        /// </summary>
        private static string GetPath2(Document doc)
        {
            string jsonFileName = doc.PathName;
            if (string.IsNullOrEmpty(jsonFileName))
                return string.Empty;
            string dir = Path.Combine(Path.GetDirectoryName(jsonFileName), Path.GetFileNameWithoutExtension(jsonFileName) + "_DrabeNix");
            if (!Directory.Exists(dir))
            {
                try
                {
                    Directory.CreateDirectory(dir);
                }
                catch (System.Exception)
                {
                    return string.Empty;
                }
            }
            return Path.Combine(dir, "HybarCalData.xml");
        }
    }
}
