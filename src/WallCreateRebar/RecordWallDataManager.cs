/*
 * Saves and restores, per Revit project, a mapping from views to the elements grouped under them,
 * as an XML file beside the project. WriteXData stores each view and its elements as UniqueId
 * strings under an AllViews root. ReadXData loads that file, resolves the ids back through the
 * document and merges them into the caller's dictionary. Both methods find the file through
 * GenerateXmlPath, so a read only finds what was written for the same project path.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using WallDesign;

namespace WallDesign.WallCreateRebar
{
    public class RecordWallDataManager
    {

        /// <summary>
        /// These three names set the file layout that WriteXData produces and ReadXData expects, so
        /// changing one stops files already saved from being read.
        /// </summary>
        static string xmlRoot = "AllViews";
        static string xmlView = "WallView";
        static string xmlView_Id = "ViewId";
       public static bool WriteXData(Dictionary<View,List<Element>> dic_View_LstElem, Document doc)
       {
           XmlDocument xmlDoc = new XmlDocument();
           XmlNode xmlNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", "");
           xmlDoc.AppendChild(xmlNode);
           XmlNode xmlRootNode = xmlDoc.CreateElement(xmlRoot);
           xmlDoc.AppendChild(xmlRootNode);
           
           foreach (var item in dic_View_LstElem)
           {
               XmlElement xmlViewElem = xmlDoc.CreateElement(xmlView);
               xmlViewElem.SetAttribute(xmlView_Id, item.Key.UniqueId);
               xmlRootNode.AppendChild(xmlViewElem);
               // A null list still writes its WallView node, with no WallId children, so that view
               // reads back with an empty list.
               foreach (var temp in item.Value ?? Enumerable.Empty<Element>())
               {
                   XmlNode view_elems = xmlDoc.CreateNode(XmlNodeType.Element, "WallId", null);
                   view_elems.InnerText = temp.UniqueId;
                   xmlViewElem.AppendChild(view_elems);
               }
               
           }
          
           // An empty path comes back when the project is unsaved or the folder cannot be created;
           // nothing is written then.
           string filePath = GenerateXmlPath(doc);
           if (string.IsNullOrEmpty(filePath))
           {
               return false;
           }
           // Save replaces any file already at this path, so each call stores the whole current
           // mapping instead of adding to it.
           xmlDoc.Save(filePath);
        
           return true;
       }

       public static bool ReadXData(ref Dictionary<View, List<Element>> dic_View_LstElem, Document doc)
       {
           string filePath = GenerateXmlPath(doc);
           // The dictionary is created before the file checks, so the caller gets a non-null
           // dictionary even when false is returned.
           if (dic_View_LstElem == null)
           {
               dic_View_LstElem = new Dictionary<View, List<Element>>();
           }
           XmlDocument xmlDoc = new XmlDocument();
           // With no resolver, Load does not fetch external resources the file may refer to.
           xmlDoc.XmlResolver = null;
           // File.Exists is false for the empty path returned on failure, so that case also ends
           // here.
           if (!System.IO.File.Exists(filePath))
           {
               return false;
           }
           xmlDoc.Load(filePath);
           var firstNode = xmlDoc.ChildNodes.Cast<XmlNode>().Where(b => b.Name.Equals(xmlRoot)).FirstOrNull();
           if (firstNode == null)
           {
               return false;
           }
           foreach (XmlNode childNode in firstNode.ChildNodes)
           {
               XmlElement xmlView = childNode as XmlElement;
               if (xmlView.Name.Equals(RecordWallDataManager.xmlView))
               {
                   View view = doc.GetElement(xmlView.GetAttribute(xmlView_Id)) as View;
                   List<Element> LstElem = new List<Element>();
                   foreach (XmlNode elem in childNode.ChildNodes)
                   {
                       // Ids that no longer resolve in this document are dropped without notice.
                       Element element = doc.GetElement(elem.InnerText);
                       if (element!=null)
                       {
                           LstElem.Add(element);
                       }
                   }
                   // If the view no longer resolves, its whole group is discarded. If the view is
                   // already in the dictionary, its existing list is kept and the one just read is
                   // ignored.
                   if (view != null && !dic_View_LstElem.ContainsKey(view))
                   {
                       dic_View_LstElem.Add(view, LstElem);
                   }
               }
           }
           return true;
       }
        /// <summary>
        /// 根据base文档生成xml文件路径
        /// </summary>
        /// <param name="baseDoc"></param>
        /// <returns></returns>
       private static string GenerateXmlPath(Document baseDoc)
       {
           // For a project never saved, PathName is empty and no path can be built.
           string path = baseDoc.PathName;
           if (string.IsNullOrEmpty(path))
           {
               return string.Empty;
           }
           // For D:\Jobs\Tower.rvt this gives D:\Jobs\Tower_Files, and the file becomes
           // D:\Jobs\Tower_Files\RecordWallData.xml.
           string folderPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), System.IO.Path.GetFileNameWithoutExtension(path) + "_Files");
           if (!System.IO.Directory.Exists(folderPath))
           {
               try
               {
                   System.IO.Directory.CreateDirectory(folderPath);
               }
               catch (Exception)
               {
                   return string.Empty;
                   
               }
           }
           string filePath = System.IO.Path.Combine(folderPath, "RecordWallData.xml");
           return filePath;
       }

    }
}
