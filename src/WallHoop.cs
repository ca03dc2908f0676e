/*
 * Turns closed wall outlines into stirrup drawings in a Revit view. Draw flattens each loop of
 * WallLine segments to points at z = 0, gives every loop its own StirrupBarData and hands it to
 * DrawFrameBar, which offsets the polygon by the cover plus 20 mm and then draws it inside a
 * transaction. Loops that IsTheBar accepts (exactly three right-angle turns among fewer than five
 * segments) are placed as the preloaded rectangular family, with its two side lengths set and a
 * rotation to match the first edge. All other loops get a copied template family whose view
 * receives detail lines and arcs; that family is saved, looked up by file name and placed. Draw
 * must run first, since it sets parameterDoc and dirPath and calls GetLineFamily, which the later
 * steps read. The current bar data sits in the shared CreateDentity field, and the cover distance
 * sits in the static RebarSet.rnfrCover, which SetPlaceMentM overwrites on each call.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using CommonBase;
using WelviVio.Controls;
using WelviVio.Revit.Structure;
using HYCodeBase.Math;
using SmallToolAssembly;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;

namespace WallDesign
{
    /// <summary>
    /// Per-run state lives in fields. Draw sets parameterDoc and dirPath, GetLineFamily sets
    /// SizeFamily, lineSymbol02, highFactor and recoverDis, and CreateDentity is replaced for every
    /// loop. litHoopPions is appended to and never cleared.
    /// </summary>
    public class WallHoop
    {
        //族文件路径
        private string dirPath = string.Empty;
        //半径参数名称
        private static string paramR = "r";
        //因子
        private double highFactor = 1;
        //线样式名称
        private string styleName = "HYStruct_箍筋样式";
        //尺寸族计算的距离
        private int recoverDis = 12;

        //族名称
        private string LineFamilyName02 = "Rebar_040_弧形箍筋";

        //绘制线的族文件
        private FamilySymbol lineSymbol02 = null;

        //尺寸族名称
        private string sizeFamilyName = "福利因子";
        //尺寸参数名称
        private string sizeName = "福利因子";

        //尺寸族
        private FamilySymbol SizeFamily = null;

        //配筋操作类对象
        private RebarSet DistributeRebar = new RebarSet();

        //箍筋数据
        private SmallToolAssembly.StirrupBarData CreateDentity;

        //上下文Document对象
        private Document parameterDoc;
       
        //保存所有箍筋线
        public List<List<XYZ>> litHoopPions = new List<List<XYZ>>();

        public string HoopId { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public WallHoop()
        {
            dirPath = string.Empty;
            highFactor = 1;
            styleName = "HYStruct_箍筋样式";
            recoverDis = 12;
            sizeFamilyName = "福利因子";
            sizeName = "福利因子";
            LineFamilyName02 = "Rebar_040_弧形箍筋";
            DistributeRebar = new RebarSet();
            litHoopPions = new List<List<XYZ>>();
            // Format "N" yields 32 hexadecimal digits without hyphens, so each WallHoop instance
            // gets its own identifier.
            HoopId = Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// 绘制参照线
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="wallHoop"></param>
        /// <param name="view"></param>
        public void Draw(ExternalCommandData commandData, List<List<WallLine>> wallHoop, View view)
        {
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            // The active document is kept in parameterDoc because every later transaction, family
            // lookup and instance creation targets it.
            parameterDoc = uiDoc.Document;

            // GetLineFamily looks up both families in this folder under the BIM family root, and
            // CreateTempFamilyFile copies its template within the same folder.
            dirPath = Path.Combine(PubMathMethod.GetBIMFamily_RevPath(parameterDoc), "配筋族", "通用族");

            CreateStirrupBarManager manager = new CreateStirrupBarManager(parameterDoc);

            //创建筋的族
            GetLineFamily();

            //获取箍筋正投影的点
            GetWallHoopPion(wallHoop);

            // litHoopPions[i] is paired with wallHoop[i]; this relies on GetWallHoopPion having
            // appended one point list per loop in the same order.
            for (int i = 0; i < litHoopPions.Count; i++)
            {
                //创建箍筋数据类
                CreateDentity = new SmallToolAssembly.StirrupBarData();
                //点标记默认不出箍筋
                CreateDentity.DotBarCount = 0;
                //箍筋离边
                // The size family's computed cover when that family is loaded, else the project's.
                int Dot2SideDis = null != SizeFamily ? recoverDis : RebarSet.rnfrCover;
                // SetPlaceMentM stores the chosen distance in the static RebarSet.rnfrCover and
                // returns it plus 20. A size-family distance of 12 therefore gives Dot2SideDis =
                // 32, and GeoHoopLine later offsets by the same cover + 20.
                CreateDentity.Dot2SideDis = SetPlaceMentM(Dot2SideDis);
                // Picks the drawing path: type 0 uses the preloaded rectangular family and type 1
                // builds a generated family from the offset outline. IsTheBar also writes each
                // segment's DAngle as a side effect.
                if (IsTheBar(wallHoop[i]))
                {
                    CreateDentity.StirrupBarType = 0;
                }
                else
                {
                    CreateDentity.StirrupBarType = 1;
                }
                //绘制箍筋
                DrawFrameBar(litHoopPions[i], CreateDentity, view);
            }
        }

        /// <summary>
        /// 放置箍筋
        /// </summary>
        /// <param name="recoverDis">放置箍筋的距离</param>
        /// <returns></returns>
        private double SetPlaceMentM(int recoverDis)
        {
            RebarSet.rnfrCover = recoverDis;
            //箍筋往内偏移
            return RebarSet.rnfrCover + 20;
        }

        /// <summary>
        /// 获取箍筋正投影的点
        /// </summary>
        /// <param name="wallHoop"></param>
        private void GetWallHoopPion(List<List<WallLine>> wallHoop)
        {
            //转换点
            List<XYZ> pionsLine = null;

            //临时保存点
            CMyPoint point = null;

            //转换点
            XYZ xyz = null;

            for (int i = 0; i < wallHoop.Count; i++)
            {
                pionsLine = new List<XYZ>();

                for (int k = 0; k < wallHoop[i].Count; k++)
                {
                    // Each segment contributes one point, the one GetPoint(false) returns, so a
                    // loop yields as many points as it has segments.
                    point = wallHoop[i][k].cMyLine.GetPoint(false);

                    // Z is forced to 0 so the later offsets and rotations about XYZ.BasisZ all
                    // work in one plane.
                    xyz = new XYZ(point.x, point.y, 0);

                    pionsLine.Add(xyz);
                }

                //记录箍筋的点
                litHoopPions.Add(pionsLine);
            }
        }

        /// <summary>
        /// 绘制箍筋
        /// </summary>
        /// <param name="pionsLine">箍筋的点</param>
        /// <param name="barData">箍筋数据</param>
        /// <param name="view">视图</param>
        /// <returns></returns>
        private bool DrawFrameBar(List<XYZ> pionsLine, SmallToolAssembly.StirrupBarData barData, View view)
        {
            // At least three vertices are needed to enclose an outline; shorter lists are rejected
            // before any family or transaction is touched.
            if (pionsLine == null || pionsLine.Count < 3)
            {
                return false;
            }

            if (barData != null)
            {
                // The passed data replaces the shared field because GeoHoopLine and
                // DraowDMPolyLine read the bar type and side distance from CreateDentity rather
                // than from a parameter.
                CreateDentity = barData;
            }

            //多段线数据
            List<XYZ> xyzs = GeoHoopLine(pionsLine);

            // GeoHoopLine returns null only after a logged exception; this loop is then skipped
            // without drawing.
            if (xyzs == null)
            {
                return false;
            }

            //线族文件族路径
            string pathFilePath = string.Empty;

            // The generated family is written and saved before the project transaction below
            // starts, so DrowLineFamily can find it by its file name.
            if (CreateDentity.StirrupBarType == 1)
            {
                //由轮廓向内或向外偏移指定距离来创建新轮廓

                //对齐点到0,0
                var translation = Transform.CreateTranslation(XYZ.Zero - xyzs.First());
                // Shifts the outline so its first vertex sits at the origin, which is where the
                // family geometry is drawn. DrowLineFamily later places the instance at
                // xyzs.First(), moving it back. For example, (5,2,0),(9,2,0),… become
                // (0,0,0),(4,0,0),….
                List<XYZ> linePions = new List<XYZ>();
                foreach (XYZ xyz in xyzs)
                {
                    XYZ inXYZ = translation.OfPoint(xyz);
                    linePions.Add(inXYZ);
                }
          
                // ConVersionFamily fills pathFilePath. For type 0 the path stays empty, and
                // DraowDMPolyLine does not read it on that branch.
                if (!ConVersionFamily(ref pathFilePath, linePions))
                {
                    return false;
                }
            }

            // A failure while drawing is rolled back in the handler while the method still
            // returns true.
            using (Transaction ts = new Transaction(parameterDoc, "箍筋布置"))
            {

                try
                {
                    // Instance creation, parameter setting and rotation for this loop all run in
                    // this one transaction. A false result from DraowDMPolyLine is turned into an
                    // exception so that it reaches the rollback below.
                    ts.Start();
                    //绘制多段线
                    if (DraowDMPolyLine(xyzs, pathFilePath, view))
                    {
                        ts.Commit();
                    }
                    else
                    {
                        throw new Exception();
                    }
                }
                catch (Exception)
                {
                    //判断事务状态
                    if (ts != null)
                    {
                        // HasStarted guards the rollback when the exception was raised by Start
                        // itself.
                        if (ts.HasStarted())
                        {
                            //回滚事务
                            ts.RollBack();
                            HYMessageBox.Show("绘制的线为起点和终点一致的线");
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 生成箍筋数据并偏移
        /// </summary>
        /// <param name="pionsLine"></param>
        /// <returns></returns>
        private List<XYZ> GeoHoopLine(List<XYZ> pionsLine)
        {
            // Each vertex is replaced by the intersection of its two neighbouring edges after both
            // are shifted by cover + 20 mm with OfsetLine. Example: the clockwise square
            // (0,0),(0,1000),(1000,1000),(1000,0) in mm with cover 12 has edge (0,0)→(0,1000)
            // moved to x = 32 and edge (1000,0)→(0,0) moved to y = 32, so its first vertex becomes
            // (32,32).
            try
            {
                //离边距离过小时不偏移
                if (CreateDentity.Dot2SideDis < 0.001)
                {
                    // A side distance below 0.001 returns the input list itself, unshifted.
                    return pionsLine;
                }

                List<XYZ> pions = new List<XYZ>();

                //构造前后两条直线
                for (int i = 0; i < pionsLine.Count; i++)
                {
                    // Neighbours wrap around. The first vertex takes the last point as its
                    // predecessor and the last vertex takes the first as its successor, treating
                    // the list as a closed loop.
                    XYZ current = pionsLine[i];
                    XYZ front = XYZ.Zero;
                    XYZ next = XYZ.Zero;

                    if (i == 0)
                    {
                        front = pionsLine.Last();
                    }
                    else
                    {
                        front = pionsLine[i - 1];
                    }

                    if (i == pionsLine.Count - 1)
                    {
                        next = pionsLine.First();
                    }
                    else
                    {
                        next = pionsLine[i + 1];
                    }

                    //生成偏移后的直线
                    Line frontLine = OfsetLine(front, current, SetPlaceMentM(RebarSet.rnfrCover));
                    // SetPlaceMentM receives the current static cover, so it rewrites the same
                    // value and returns cover + 20 in millimetres; OfsetLine converts that to
                    // feet.
                    Line nextLine = OfsetLine(current, next, SetPlaceMentM(RebarSet.rnfrCover));

                    XYZ intersectionPoint = HYRGeometry.Geometry.IntersectWithTwoCurves(frontLine, nextLine, current, true, true);
                    if (intersectionPoint == null)
                    {
                        // When no intersection comes back, the original vertex is kept, so the
                        // result has the same count and order as the input.
                        intersectionPoint = current;
                    }

                    pions.Add(intersectionPoint);
                }
                return pions;
            }
            catch (Exception ex)
            {
                //写入日志
                LogHelper.WriteLog(ex.Message);
            }
            // Any exception, including the one Line.CreateBound raises for coincident neighbouring
            // points, is logged and yields null.
            return null;
        }

        /// <summary>
        /// 偏移直线
        /// </summary>
        /// <param name="front"></param>
        /// <param name="next"></param>
        /// <param name="dis"></param>
        /// <returns></returns>
        private Line OfsetLine(XYZ front, XYZ next, double dis)
        {
            // Moves the segment front→next sideways by dis millimetres. The direction is rotated
            // +90° about Z and subtracted from both ends, so the copy lies on the right-hand side
            // of the direction of travel. Example: front (0,0,0) and next (1,0,0) in feet with dis
            // 20 give a line at y ≈ −0.0656 ft. Coincident ends make this first CreateBound throw.
            var line = Line.CreateBound(front, next);

            //初始旋转向量
            Transform rotate = Transform.CreateRotationAtPoint(XYZ.BasisZ, Math.PI / 2, front);

            //旋转到指定的平面
            XYZ nextVector = (next - front).Normalize();

            //旋转到平面
            XYZ newInitVector = rotate.OfVector(nextVector).Normalize();

            //获取偏移的距离
            newInitVector *= UnitUtility.MMToFeet(dis);

            XYZ lineStart = front - newInitVector;

            XYZ lineEnd = next - newInitVector;

            return Line.CreateBound(lineStart, lineEnd);
        }

        /// <summary>
        /// 转换成族文件
        /// </summary>
        /// <param name="pathFilePath"></param>
        /// <param name="linePions"></param>
        /// <returns></returns>
        private bool ConVersionFamily(ref string pathFilePath, List<XYZ> linePions)
        {
            //拷贝临时族文件
            pathFilePath = CreateTempFamilyFile();

            // An empty path means the template was missing, the target name already existed or the
            // copy failed; nothing has been opened yet.
            if (string.IsNullOrWhiteSpace(pathFilePath))
            {
                return false;
            }

            // The copy is opened as a separate family document, changed through its own
            // transaction below and saved back to the temporary file.
            Document famDoc = parameterDoc.Application.OpenDocumentFile(pathFilePath);

            if (famDoc == null)
            {
                return false;
            }

            // The template has to contain a view named 弧筋, because all detail lines are drawn in
            // it.
            View view = HoopFamilyView(famDoc, "弧筋");

            if (view == null)
            {
                return false;
            }

            //详图线的样式
            ElementId levelLine = HoopDetailStyleId(famDoc);

            using (Transaction ts = new Transaction(famDoc, "开门，开总门"))
            {
                try
                {
                    if (ts.Start() == TransactionStatus.Started)
                    {
                        // A missing style is created inside the transaction, because adding a
                        // subcategory modifies the family document.
                        if (null == levelLine)
                        {
                            //创建样式
                            levelLine = CreateLevelLineStyle(famDoc);
                            if (null == levelLine)
                            {
                                throw new Exception();
                            }
                        }

                        //绘制多段线
                        DrawPolyLine(famDoc, view, levelLine, linePions);

                        //创建半径参数
                        CreateFamilyParam(famDoc, paramR, ParameterType.Length);

                        //创建点数参数
                        CreateFamilyParam(famDoc, "福利因子");

                        //创建因子参数
                        CreateFamilyParam(famDoc, "因子");

                        // The three parameters created above carry exactly the names
                        // DrowLineFamily later sets on the placed instance: r as a length, and
                        // 福利因子 and 因子 as numbers.
                        ts.Commit();
                    }
                }
                catch (Exception)
                {
                    //判断事务状态
                    if (ts != null)
                    {
                        if (ts.HasStarted())
                        {
                            //回滚事务
                            ts.RollBack();
                        }
                    }
                    // On failure the family document is closed without saving and false is
                    // returned, so DrawFrameBar stops before touching the project.
                    famDoc.Close(false);
                    return false;
                }
            }
            //保存并关闭族
            famDoc.Save();
            // The saved file at pathFilePath is what DrowLineFamily later resolves by its
            // directory and file name.
            famDoc.Close();
            return true;
        }

        /// <summary>
        /// 拷贝临时文件
        /// </summary>
        /// <returns></returns>
        private string CreateTempFamilyFile()
        {
            // The GUID makes the copy's name unique. That name, StirrupBarGuid_ plus 32 hex
            // digits, also becomes the family name that DrowLineFamily looks up.
            string guid = Guid.NewGuid().ToString("N");

            //源族文件路径
            string sourcePath = Path.Combine(dirPath, "Rebar_053_HoopFamilyDrawing.rfa");

            //副本路径
            string targetPath = Path.Combine(dirPath, "StirrupBarGuid_" + guid + ".rfa");

            //判断路径是否存在
            if (!File.Exists(sourcePath) || File.Exists(targetPath))
            {
                // An empty string signals failure here: either there is no template or a file with
                // the new name already exists.
                return string.Empty;
            }

            try
            {
                File.Copy(sourcePath, targetPath, true);
                return targetPath;
            }
            catch (Exception)
            {
                // I/O or access errors during the copy are reported the same way, as an empty
                // path.
                return string.Empty;
            }
        }

        /// <summary>
        /// 绘制多段线
        /// </summary>
        /// <param name="xyzs"></param>
        /// <param name="pathFile"></param>
        /// <param name="view"></param>
        private bool DraowDMPolyLine(List<XYZ> xyzs, string pathFile, View view)
        {
            // Dispatches on the bar type; a type other than 0 or 1 draws nothing and still returns
            // true.
            if (CreateDentity.StirrupBarType == 0)
            {
                //绘制标准的矩形线
                if (!DrowDefaultFamily(xyzs, lineSymbol02, view))
                {
                    return false;
                }
            }
            else if (CreateDentity.StirrupBarType == 1)
            {
                //绘制多段线
                if (!DrowLineFamily(xyzs,  pathFile, view))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 绘制家族文件
        /// </summary>
        /// <param name="xyzs"></param>
        /// <param name="pathFamilyFile"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        private bool DrowLineFamily(List<XYZ> xyzs, string pathFamilyFile, View view)
        {
            if (string.IsNullOrWhiteSpace(pathFamilyFile))
	        {
		       return false;  
	        }

            //从族文件路径中获取文件名
            string famName=Path.GetFileNameWithoutExtension(pathFamilyFile);

            // The lookup uses the temporary file's folder and its name without extension, matching
            // what CreateTempFamilyFile produced.
            FamilySymbol familySymbol = BarFamilyUnit.GetFamilySymbol(parameterDoc, Path.GetDirectoryName(pathFamilyFile), famName);

            if (null == familySymbol)
            {
                return false;
            }
            //激活族文件
            familySymbol.Activate();
            //根据文件创建人新的构件
            FamilyInstance drawLine = parameterDoc.Create.NewFamilyInstance(xyzs.First(), familySymbol, view);
            //设置半径参数
            SetParamValue(drawLine, paramR, UnitUtility.MMToFeet(20));
            //设置因子参数
            SetParamValue(drawLine, "因子", highFactor);
            //设置点数参数
            SetParamValue(drawLine, "福利因子", xyzs.Count());

            // The SetParamValue results above are ignored. r is fixed at 20 mm in feet, 因子 copies
            // highFactor (1 unless the size family supplied one), and 福利因子 is the vertex count,
            // for example 6 for an L-shaped outline.
            return drawLine != null;
        }

        /// <summary>
        /// 设置族文件参数
        /// </summary>
        /// <param name="drawLine"></param>
        /// <param name="paramName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool SetParamValue(FamilyInstance drawLine, string paramName, double value)
        {
            // The parameter is found on the instance by name. A missing, read-only or non-double
            // parameter makes the method return false without writing. Values are taken in Revit
            // internal units, so lengths arrive in feet.
            Parameter para = drawLine.LookupParameter(paramName);

            if (para == null || para.IsReadOnly || para.StorageType != StorageType.Double)
            {
                return false;
            }

            para.Set(value);

            return true;
        }

        /// <summary>
        /// 获取家族的视图
        /// </summary>
        /// <param name="famDoc"></param>
        /// <param name="viewName"></param>
        /// <returns></returns>
        private View HoopFamilyView(Document famDoc, string viewName)
        {
            FilteredElementCollector colFamilyViews = new FilteredElementCollector(famDoc);
            colFamilyViews.OfClass(typeof(View));
            colFamilyViews.OfCategory(BuiltInCategory.OST_Views);
            // Returns the first view whose name matches exactly (ordinal, case-sensitive). Null
            // when none matches, which makes ConVersionFamily fail.
            foreach (Element e in colFamilyViews.ToElements())
            {
                View v = e as View;
                if (null != v)
                {
                    if (v.Name.Equals(viewName))
                    {
                        return v;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取详图线族文件样式
        /// </summary>
        /// <param name="famDoc"></param>
        /// <returns></returns>
        private ElementId HoopDetailStyleId(Document famDoc)
        {
            FilteredElementCollector col = new FilteredElementCollector(famDoc);
            col.OfClass(typeof(GraphicsStyle));
            // Returns the first graphics style named styleName; null tells ConVersionFamily to
            // create it through CreateLevelLineStyle.
            foreach (Element e in col.ToElements())
            {
                GraphicsStyle style = e as GraphicsStyle;
                if (null != style)
                {
                    if (style.Name.Equals(styleName))
                    {
                        return style.Id;
                    }
                }
            }
            return null;
        }

        /// <summary>
        ///  创建详图线族文件样式
        /// </summary>
        /// <param name="famDoc"></param>
        /// <returns></returns>
        private ElementId CreateLevelLineStyle(Document famDoc)
        {
            LinePatternElement pattern = null;

            FilteredElementCollector col = new FilteredElementCollector(famDoc);
            col.OfClass(typeof(LinePatternElement));
            // The first line pattern named 实线 is used; if none exists, pattern stays null and is
            // passed on as null to StructureEX.SetLinePattern.
            foreach (Element e in col.ToElements())
            {
                LinePatternElement pattern1 = e as LinePatternElement;
                if (null != pattern1)
                {
                    if (pattern1.Name.Equals("实线"))
                    {
                        pattern = pattern1;
                        break;
                    }
                }
            }
            try
            {
                Category lineCat = null;
                Category detailCat = famDoc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
                // An existing Lines subcategory with this name is reused rather than created a
                // second time.
                if (detailCat.SubCategories.Contains(styleName))
                {
                    lineCat = detailCat.SubCategories.get_Item(styleName);
                }
                else
                {
                    lineCat = famDoc.Settings.Categories.NewSubcategory(detailCat, styleName);
                }

                // The subcategory is set to black with projection weight 5 before its projection
                // graphics style is read back.
                lineCat.LineColor = new Autodesk.Revit.DB.Color(0, 0, 0);
                lineCat.SetLineWeight(5, GraphicsStyleType.Projection);
                //设置了模型线的线样式
                StructureEX.SetLinePattern(ref lineCat, pattern, GraphicsStyleType.Projection);

                GraphicsStyle gs = lineCat.GetGraphicsStyle(GraphicsStyleType.Projection);
                if (gs != null)
                {
                    return gs.Id;
                }
                return null;
            }
            catch
            {
                // Any failure returns null, which ConVersionFamily turns into an exception and a
                // rollback.
                return null;
            }
        }

        /// <summary>
        /// 绘制详图线
        /// </summary>
        /// <param name="famDoc"></param>
        /// <param name="view"></param>
        /// <param name="levelLine"></param>
        /// <param name="linePions"></param>
        private void DrawPolyLine(Document famDoc, View view, ElementId levelLine, List<XYZ> linePions)
        {
            //缓存的点
            XYZ frontTemp = null;

            // frontTemp keeps the first vertex's q1 so the last vertex can close the loop back to
            // it. lastTemp carries the previous vertex's q2 to start the next straight segment.
            XYZ lastTemp = null;

            //循环线
            for (int i = 0; i < linePions.Count; i++)
            {
                // Every vertex gets an arc around its corner, and straight segments join one
                // vertex's q2 to the next vertex's q1. With four vertices, i = 0 draws the start
                // arc and two tails, i = 1 and 2 each add a line and an arc, and i = 3 also closes
                // with q2(3)→q1(0).
                XYZ Current = linePions[i];
                XYZ front = XYZ.Zero;
                XYZ next = XYZ.Zero;

                if (i == 0)
                {
                    front = linePions.Last();
                }
                else
                {
                    front = linePions[i - 1];
                }

                if (i == linePions.Count - 1)
                {
                    next = linePions.First();
                }
                else
                {
                    next = linePions[i + 1];
                }

                //距离
                XYZ q1 = null;

                XYZ q2 = null;

                //构造左右
                bool res = PolyLogicalOperation(front, Current, next, ref q1, ref q2);

                // When the first call returns true, it is repeated with front/next swapped and
                // q1/q2 swapped. This takes both 20 mm points on the opposite side of the two
                // edges; res also selects the rotation and arc directions below.
                if (res)
                {
                    PolyLogicalOperation(next, Current, front, ref q2, ref q1);
                }

                //先绘制直线,最后一条不进行绘制
                if (i == 0)
                {
                    frontTemp = q1;
                    //向右旋转45度
                    Transform rotateRup = Transform.CreateRotationAtPoint(XYZ.BasisZ, -45 * Math.PI / 180, Current);

                    //角度
                    Transform rotateRLDown = Transform.CreateRotationAtPoint(XYZ.BasisZ, 45 * Math.PI / 180, Current);

                    //转换后的点
                    XYZ rotateRPoinr = XYZ.Zero;
                    // At the first vertex, q1 and q2 are turned 45° about the vertex in opposite
                    // senses, chosen by res, and an arc through q1 joins the two turned points.
                    XYZ rotateRPoinr1 = XYZ.Zero;

                    //保存转换操作的点
                    if (res)
                    {
                        rotateRPoinr = rotateRup.OfPoint(q1);
                        rotateRPoinr1 = rotateRLDown.OfPoint(q2);
                    }
                    else
                    {
                        rotateRPoinr1 = rotateRup.OfPoint(q2);
                        rotateRPoinr = rotateRLDown.OfPoint(q1);
                    }

                    //绘制
                    DetailCurve detailCurve1 = famDoc.FamilyCreate.NewDetailCurve(view, Arc.Create(rotateRPoinr1, rotateRPoinr, q1));
                    //设置线样式
                    SetDetailLineStyle(detailCurve1, levelLine);

                    //绘制第二条线
                    double value = res ? 1 : -1;
                    // The first tail runs from rotateRPoinr to rotateRPoinr1 turned 90° about
                    // rotateRPoinr, so its length equals the gap between the arc ends. The second
                    // tail adds that same vector to rotateRPoinr1, keeping both tails parallel and
                    // equal.
                    XYZ rotateRPoinr2 = Transform.CreateRotationAtPoint(XYZ.BasisZ, value * Math.PI / 2, rotateRPoinr).OfPoint(rotateRPoinr1);

                    DetailCurve detailCurve2 = famDoc.FamilyCreate.NewDetailCurve(view, Line.CreateBound(rotateRPoinr, rotateRPoinr2));
                    SetDetailLineStyle(detailCurve2, levelLine);

                    //最后一条段的绘制
                    rotateRPoinr2 = rotateRPoinr1 + rotateRPoinr2 - rotateRPoinr;
                    //绘制能
                    DetailCurve detailCurve3 = famDoc.FamilyCreate.NewDetailCurve(view, Line.CreateBound(rotateRPoinr1, rotateRPoinr2));
                    SetDetailLineStyle(detailCurve3, levelLine);

                    //记录第二个点
                    lastTemp = q2;
                }
                else
                {
                    if (i == linePions.Count - 1)
                    {
                        // Only the last vertex draws the closing segment, from its q2 back to the
                        // first vertex's q1 held in frontTemp.
                        DetailCurve detailCurve3 = famDoc.FamilyCreate.NewDetailCurve(view, Line.CreateBound(q2, frontTemp));
                        SetDetailLineStyle(detailCurve3, levelLine);
                    }

                    // Straight segment from the previous vertex's q2 to this vertex's q1.
                    DetailCurve detailCurve = famDoc.FamilyCreate.NewDetailCurve(view, Line.CreateBound(lastTemp, q1));
                    SetDetailLineStyle(detailCurve, levelLine);

                    //绘制弧形
                    XYZ arcPoinr = res ? OperationXYZ(q1, q2, Current) : OperationXYZ(q2, q1, Current);

                    // The arc passes through the bisector point from OperationXYZ. res decides
                    // which of q1 and q2 starts the counter-clockwise angle, and so which side of
                    // the vertex the arc bulges toward.
                    DetailCurve detailCurve2 = famDoc.FamilyCreate.NewDetailCurve(view, Arc.Create(q2, q1, arcPoinr));
                    SetDetailLineStyle(detailCurve2, levelLine);

                    lastTemp = q2;
                }
            }
        }

        /// <summary>
        /// 设置详图线样式
        /// </summary>
        /// <param name="detailCurve"></param>
        /// <param name="styleId"></param>
        private void SetDetailLineStyle(DetailCurve detailCurve, ElementId styleId)
        {
            if (null == detailCurve || null==styleId||ElementId.InvalidElementId==styleId)
            {
                return;
            }

            //线型的参数
            Parameter parameter = detailCurve.LookupParameter("线样式");
            // The style is set through the parameter whose display name is 线样式, and only when it
            // stores an ElementId and is writable; otherwise the curve keeps its default style
            // without error.
            if (null != parameter && StorageType.ElementId == parameter.StorageType && !parameter.IsReadOnly)
            {
                parameter.Set(styleId);
            }
        }

        /// <summary>
        /// 分割逻辑操作
        /// </summary>
        /// <param name="front"></param>
        /// <param name="Current"></param>
        /// <param name="next"></param>
        /// <param name="q1"></param>
        /// <param name="q2"></param>
        /// <returns></returns>
        private bool PolyLogicalOperation(XYZ front, XYZ Current, XYZ next, ref XYZ q1, ref XYZ q2)
        {
            // Both adjacent edges are offset by 20 mm with their direction reversed relative to
            // the loop (Current→front and next→Current). This puts the copies on the left of the
            // loop's direction of travel.
            Line frontLine = OfsetLine(Current, front, 20);
            Line nextLine = OfsetLine(next, Current, 20);

            //判断交点是否在直线上存在
            XYZ interPoint = HYRGeometry.Geometry.IntersectWithTwoCurves(frontLine, nextLine, Current, true, true);
            // frontProject is the offset image of front and nextProject the offset image of next;
            // together with q1 and q2 they bound the two segments tested in the return below.
            XYZ frontProject = frontLine.GetEndPoint(1);
            XYZ nextProject = nextLine.GetEndPoint(0);

            //取消边界
            frontLine.MakeUnbound();
            // Unbinding first keeps Project from clamping to the segment ends. The projection of
            // Current is then the foot of the perpendicular, 20 mm from Current, square to that
            // edge; q2 is found the same way.
            q1 = frontLine.Project(Current).XYZPoint;

            //取消边界
            nextLine.MakeUnbound();
            q2 = nextLine.Project(Current).XYZPoint;
            // Returns true when the intersection of the bounded offset edges does not lie on the
            // segment frontProject–q1, or does not lie on nextProject–q2, within a 1e-9 tolerance.
            return !HYRGeometry.Geometry.Is_Point_OnSegment(interPoint, frontProject, q1, 1e-09) || !HYRGeometry.Geometry.Is_Point_OnSegment(nextProject, interPoint, q2, 1e-09);
        }

        /// <summary>
        /// 计算圆弧中心距离
        /// </summary>
        /// <param name="q1"></param>
        /// <param name="q2"></param>
        /// <param name="Current"></param>
        /// <returns></returns>
        private XYZ OperationXYZ(XYZ q1, XYZ q2, XYZ Current)
        {
            //求解两个向量的夹角
            XYZ q1Direct = (q1 - Current).Normalize();
            // AngleOnPlaneTo gives the counter-clockwise angle about Z from q1's direction to
            // q2's, in the range 0 to 2π. Rotating q1 by half of it lands on the bisector at the
            // same radius. Example: q1 at +X and q2 at +Y, each 20 mm from Current, give 90°, so
            // the result is Current + 20 mm·(cos 45°, sin 45°).
            XYZ q2Direct = (q2 - Current).Normalize();

            //求解夹角
            var angle = q1Direct.AngleOnPlaneTo(q2Direct, XYZ.BasisZ);

            //求解角平分线
            Transform rotateArc = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle * 0.5, Current);
            return rotateArc.OfPoint(q1);
        }

        /// <summary>
        /// 创建族参数
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="paraName"></param>
        /// <param name="type"></param>
        /// <param name="group"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        private bool CreateFamilyParam(Document doc, string paraName, ParameterType type = ParameterType.Number, BuiltInParameterGroup group = BuiltInParameterGroup.PG_GENERAL, bool instance = true)
        {
            FamilyManager familyMgr = doc.FamilyManager;
            if (null!=familyMgr)
            {
                // A parameter is added only when none with that name exists, so repeated calls add
                // nothing. The method returns true even when FamilyManager is null.
                FamilyParameter parameter = familyMgr.get_Parameter(paraName);
                if (null==parameter)
                {
                    familyMgr.AddParameter(paraName, group, type, instance); 
                }
            }
            return true;
        }

        /// <summary>
        /// 绘制直线
        /// </summary>
        /// <param name="xyzs"></param>
        /// <param name="lineSymbol"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        private bool DrowDefaultFamily(List<XYZ> xyzs, FamilySymbol lineSymbol, View view)
        {
            // The rectangular family needs exactly four offset corners. The instance is placed at
            // corner 0, sLongValue gets the length p0–p1 and hDistance gets p1–p2, both in feet.
            if (xyzs == null || xyzs.Count != 4)
            {
                return false;
            }
            //世界坐标原点
            XYZ origin = xyzs.ElementAt(0);

            //激活族文件
            lineSymbol.Activate();

            //根据对象直接创建构件实例
            FamilyInstance drawLine = parameterDoc.Create.NewFamilyInstance(origin, lineSymbol, view);

            //设置水平边距
            double parameter01 = xyzs.ElementAt(1).DistanceTo(origin);

            // A degenerate side returns false after the instance already exists; DrawFrameBar then
            // rolls back its transaction, which removes the instance.
            if (Math.Abs(parameter01) < 0.00001)
            {
                return false;
            }

            SetParamValue(drawLine, "sLongValue", parameter01);

            //设置竖直边距
            double parameter02 = xyzs.ElementAt(1).DistanceTo(xyzs.ElementAt(2));
            if (Math.Abs(parameter02) < 0.00001)
            {
                return false;
            }
            //竖直边距
            SetParamValue(drawLine, "hDistance", parameter02);

            //旋转族文件
            XYZ lineVector = (xyzs.ElementAt(1) - xyzs.ElementAt(0)).Normalize();
            //获取视图
            View currentView = view;
            if (null != currentView)
            {
                // The rotation is the angle about the view direction from the view's right
                // direction to the first edge p0→p1, with the axis running from the origin's plan
                // position along the view direction. In a plan whose right direction is +X, an
                // edge along +Y gives π/2.
                XYZ viewnorma = currentView.ViewDirection.Normalize();
                XYZ viewUp = currentView.RightDirection.Normalize();
                //求解角度
                var angle = viewUp.AngleOnPlaneTo(lineVector, viewnorma);
                // For views whose name contains 前, the angle is negated before rotating.
                if (currentView.Name.Contains("前"))
                {
                    angle *= -1;
                }
                //旋转轴
                Line selectedLine = Line.CreateBound(new XYZ(origin.X, origin.Y, 0), origin + viewnorma * 20);

                //构件旋转角度
                ElementTransformUtils.RotateElement(parameterDoc, drawLine.Id, selectedLine, angle);             
            }

            return true;
        }

        /// <summary>
        /// 获取面尺寸的值
        /// </summary>
        /// <param name="familySymbol"></param>
        /// <param name="paraName"></param>
        /// <returns></returns>
        private double GetSizeParamValue(FamilySymbol familySymbol, string paraName)
        {
            Parameter para = familySymbol.LookupParameter(paraName);
            // A missing or non-double parameter yields 25 as is; a found value is returned in
            // Revit internal units.
            if (para == null || para.StorageType != StorageType.Double)
            {
                return 25;
            }
            else
            {
                double value = para.AsDouble();
                return value;
            }
        }

        /// <summary>
        /// 获取绘制的线族文件
        /// </summary>
        private void GetLineFamily()
        {
            using (Transaction transaction001 = new Transaction(parameterDoc, "获取族文件"))
            {
                try
                {
                    // Both lookups run inside one transaction. An exception rolls it back, and
                    // whatever was already assigned to SizeFamily or lineSymbol02 stays in those
                    // fields.
                    transaction001.Start();
                    //获取尺寸族文件
                    SizeFamily = BarFamilyUnit.GetFamilySymbol(parameterDoc, dirPath, sizeFamilyName);

                    if (null != SizeFamily)
                    {
                        double SizeFamilyFlag01 = UnitUtility.FeetToMM(GetSizeParamValue(SizeFamily, sizeName));
                        highFactor = GetSizeParamValue(SizeFamily, "因子");
                        // Half of the size parameter in millimetres times the factor, truncated to
                        // int. Example: a stored 0.1 ft is 30.48 mm, and with 因子 = 1 this gives
                        // 15.24, truncated to 15. Without a size family, recoverDis stays 12 and
                        // Draw uses RebarSet.rnfrCover instead.
                        recoverDis = (int)(SizeFamilyFlag01 * highFactor / 2.0);
                    }

                    //绘制的线族类型
                    lineSymbol02 = BarFamilyUnit.GetFamilySymbol(parameterDoc, dirPath, LineFamilyName02);
                    transaction001.Commit();
                }
                catch (Exception)
                {
                    //判断事务状态
                    if (transaction001 != null)
                    {
                        if (transaction001.HasStarted())
                        {
                            //回滚事务
                            transaction001.RollBack();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 判断是否是上下箍筋
        /// </summary>
        /// <param name="par"></param>
        /// <returns></returns>
        private bool IsTheBar(List<WallLine> par)
        {
            XYZ lineDir1;
            XYZ lineDir2;
            double angleThree = 0.0;
            int retangle = 0;
            // Only consecutive pairs are compared, with no wrap from the last segment to the
            // first, so a four-segment loop yields three turns. Each turn is the counter-clockwise
            // angle about Z between the two directions, stored in degrees in DAngle.
            for (int i = 0; i < par.Count - 1; i++)
            {
                // Both segment i and segment i + 1 are null-checked before their directions are
                // read.
                if (par[i].CSimLine == null || par[i + 1].CSimLine == null)
                {
                    // A missing direction line classifies the loop as non-rectangular, so it takes
                    // the generated-family path.
                    return false;
                }
                lineDir1 = par[i].CSimLine.Direction;
                lineDir2 = par[i + 1].CSimLine.Direction;
                angleThree = lineDir1.AngleOnPlaneTo(lineDir2, XYZ.BasisZ);
                par[i].DAngle = angleThree * 180 / Math.PI;
                // Degrees derived from AngleOnPlaneTo are compared to 90 or 270 within a small
                // tolerance so rounding drift from real coordinates still counts as a corner.
                if ((Math.Abs(par[i].DAngle - 90) < 0.00001) || (Math.Abs(par[i].DAngle - 270) < 0.00001))
                {
                    retangle++;
                }
            }
            //判断
            if (retangle == 3 && par.Count < 5)
            {
                // True only for three right-angle turns among fewer than five segments. Fewer than
                // four segments give too few pairs to reach three, so only four-segment loops can
                // pass; empty and single-segment lists return false.
                return true;
            }
            return false;
        }
    }
}
