/*
 * Turns an opening record from the data file into a model element and stores the record on it.
 * CreateOpeningFamilyInstance places a rectangular or circular family, chosen by family name, on
 * the host found by its UniqueId. It then sizes the instance, rotates it when the host is not a
 * wall, and writes an OpeningXData entity, all in one transaction. DbNativeOpening instead cuts a
 * floor with a native Opening built from a polygon. The static level list must be filled from
 * lowest to highest before GetLevel runs. CreateOpeningPreviewInstance draws a grouped square of
 * detail lines around the opening.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using HYCodeBase.Math;
using Structure_OpeningCommon.DataEnum;
using Structure_OpeningCommon.OpeningEX;
using Structure_OpeningCommon.OpeningProfile;
using Structure_OpeningCommon.Public;

namespace Structure_OpeningCommon.DbOpening
{
    /// <summary>
    /// 提资洞口：由开洞数据文件读入，创建为承载物中的洞口族实例
    /// </summary>
    public class DbOpeningBase
    {
        /// <summary>项目全部楼层，由低到高</summary>
        public static List<Level> m_lstLevel = new List<Level>();

        /// <summary>
        /// Holds geometry in internal units (feet, radians): position, size and rotation angle;
        /// every creation and preview method dereferences it, so it must be set first.
        /// </summary>
        public OpeningProfileBase m_profile;
        public string m_strSpecialty = string.Empty;
        public string m_strDesignUser = string.Empty;
        public string m_strDesignDate = string.Empty;
        public string m_strRemark = string.Empty;
        public string m_strAxisX = string.Empty;
        public string m_strAxisY = string.Empty;
        public string m_strFloorPlan = string.Empty;
        public EHostObject m_eHostObject;
        public ECutObject m_eCutObject;
        public EOpeningState m_eOpeningState;
        /// <summary>主体构件UniqueId</summary>
        public string m_strHostUniqueId = string.Empty;
        /// <summary>被开洞构件(管线)UniqueId</summary>
        public string m_strCutUniqueId = string.Empty;
        /// <summary>创建后的洞口UniqueId</summary>
        public string m_strGuid = string.Empty;
        /// <summary>穿透深度，0为贯穿</summary>
        public double m_dPenetration;
        /// <summary>预览图元</summary>
        public ElementId m_idModelGroup = ElementId.InvalidElementId;
        public string m_strOpeningNumber = string.Empty;
        /// <summary>
        /// Written to the opening-number parameter by AddSharedParameters and copied into the
        /// extended data by WriteXData.
        /// </summary>
        public string m_strOpeningName = string.Empty;
        /// <summary>数据文件保存的选择方式</summary>
        public string m_strSelectModel = string.Empty;
        /// <summary>
        /// Comes from the file's CreateDate attribute or from SetCreateOpeningDate, and is copied
        /// unchanged into the extended data.
        /// </summary>
        public string m_strCreateOpeningDate = string.Empty;

        public void SetCreateOpeningDate(string strDate)
        {
            m_strCreateOpeningDate = strDate;
        }

        /// <summary>
        /// 洞口尺寸文字(mm)
        /// </summary>
        public string GetOpeningSize(bool bWithUnit)
        {
            return m_profile.GetSizeText();
        }

        /// <summary>
        /// 剔凿尺寸文字(mm)，只有墙上矩形洞口有剔凿
        /// </summary>
        public virtual string GetCutSize(bool bWithUnit)
        {
            return string.Empty;
        }

        /// <summary>
        /// 在承载物中创建洞口族实例并写入洞口数据
        /// </summary>
        /// <param name="viewScene">开洞视图</param>
        /// <param name="newInstance">新洞口</param>
        /// <param name="new2D">新2D图元，创建时不生成</param>
        public virtual bool CreateOpeningFamilyInstance(ViewScene viewScene, out Element newInstance, out Element new2D)
        {
            // Both outputs stay null unless creation succeeds; this path never produces new2D.
            newInstance = null;
            new2D = null;
            // The document is taken from the opening view, so viewScene must carry that view.
            Document doc = viewScene.m_viewOpening2D.Document;
            // If no element has this UniqueId, host is null and the method returns false before
            // any transaction starts.
            Element host = doc.GetElement(m_strHostUniqueId);
            // Every profile other than Rect uses the circular family; the symbol is the first one
            // whose family name matches.
            string familyName = m_profile.Profile == EOpeningProfile.Rect ? "矩形洞口" : "圆形洞口";
            FamilySymbol symbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(s => s.FamilyName == familyName);
            if (host == null || symbol == null)
            {
                return false;
            }
            Transaction tran = new Transaction(doc, "创建洞口");
            try
            {
                tran.Start();
                // NewFamilyInstance needs an active symbol, so an inactive symbol is activated
                // inside the transaction.
                if (!symbol.IsActive)
                {
                    symbol.Activate();
                }
                FamilyInstance instance = doc.Create.NewFamilyInstance(m_profile.m_position, symbol, host,
                    GetLevel(doc, host), StructuralType.NonStructural);
                // The depth is the full host thickness: the wall width, or the bounding-box height
                // for other hosts, so a 0.66 ft slab gives a depth of 0.66 ft.
                double hostWidth = GetHostWidth(host);
                if (m_profile is OpeningProfileRect rect)
                {
                    // Parameters are found by name, and the null-conditional call silently skips
                    // any parameter the family lacks.
                    instance.LookupParameter("洞口宽度")?.Set(rect.m_width);
                    instance.LookupParameter("洞口高度")?.Set(rect.m_height);
                }
                else
                {
                    instance.LookupParameter("洞口直径")?.Set(m_profile.Width);
                }
                instance.LookupParameter("洞口深度")?.Set(hostWidth);
                // Only non-wall hosts are rotated, about a vertical line through the position and
                // by the profile angle; a zero angle skips the rotation.
                if (!(host is Wall) && !MathUtility.IsEqual(m_profile.m_dAngle, 0))
                {
                    ElementTransformUtils.RotateElement(doc, instance.Id,
                        Line.CreateBound(m_profile.m_position, m_profile.m_position + XYZ.BasisZ), m_profile.m_dAngle);
                }
                // The extended data is written in the same transaction, so the instance and its
                // record commit or roll back together.
                WriteXData(instance, host, hostWidth);
                tran.Commit();
                newInstance = instance;
                return instance.IsValidObject;
            }
            catch (Exception)
            {
                // Any exception rolls the whole transaction back, so no instance without data is
                // left behind.
                CommonInterface.RollBackIfStarted(tran);
                return false;
            }
        }

        /// <summary>
        /// 写洞口编号与专业共享参数
        /// </summary>
        public void AddSharedParameters(Element element)
        {
            // This opens its own transaction, so it cannot run while another transaction is open
            // on the document.
            Transaction tran = new Transaction(element.Document, "写入洞口参数");
            tran.Start();
            element.LookupParameter("洞口编号")?.Set(m_strOpeningName);
            element.LookupParameter("开洞专业")?.Set(m_strSpecialty);
            tran.Commit();
        }

        /// <summary>
        /// 在当前视图中以预览线型绘制洞口外框，成组返回
        /// </summary>
        public void CreateOpeningPreviewInstance(out Element preview, PreViewScene scene)
        {
            preview = null;
            Document doc = scene.m_doc;
            View view = doc.ActiveView;
            GraphicsStyle lineStyle = doc.GetElement(scene.m_idLineStyle) as GraphicsStyle;
            // The frame lies at the elevation of the active view's level when the view has one,
            // and otherwise at the opening's own height.
            double z = view.GenLevel != null ? view.GenLevel.Elevation : m_profile.m_position.Z;
            XYZ center = new XYZ(m_profile.m_position.X, m_profile.m_position.Y, z);
            // The half side is half the larger dimension plus the offset, so the square always
            // encloses the opening; for width 2 ft, height 1 ft and offset 0.5 ft it is 1.5 ft,
            // giving a 3 ft square.
            double half = Math.Max(m_profile.Width, m_profile.Height) / 2 + scene.m_dOffset;
            XYZ[] corners =
            {
                center + new XYZ(-half, -half, 0), center + new XYZ(half, -half, 0),
                center + new XYZ(half, half, 0), center + new XYZ(-half, half, 0),
            };
            Transaction tran = new Transaction(doc, "创建预览洞口");
            tran.Start();
            List<ElementId> ids = new List<ElementId>();
            for (int i = 0; i < corners.Length; i++)
            {
                // The index (i + 1) % 4 joins the last corner back to the first and closes the
                // frame.
                DetailCurve curve = doc.Create.NewDetailCurve(view, Line.CreateBound(corners[i], corners[(i + 1) % 4]));
                if (lineStyle != null)
                {
                    curve.LineStyle = lineStyle;
                }
                ids.Add(curve.Id);
            }
            // The four curves are grouped so the caller receives the preview as a single element
            // through preview.
            preview = doc.Create.NewGroup(ids);
            tran.Commit();
        }

        /// <summary>
        /// 洞口所在楼层：承载物的楼层，否则为洞口下方最近的楼层
        /// </summary>
        protected Level GetLevel(Document doc, Element host)
        {
            // The host's own level is preferred; a host whose LevelId does not resolve to a Level
            // falls through.
            if (doc.GetElement(host.LevelId) is Level level)
            {
                return level;
            }
            // Otherwise the last level at or below the opening is taken, with a 1e-6 ft tolerance,
            // which relies on the list being sorted from low to high. With levels at 0, 10 and 20
            // ft, an opening at 12 ft gets the 10 ft level. An opening below every level gets the
            // lowest one, and an empty list gives null.
            return m_lstLevel.LastOrDefault(l => l.Elevation <= m_profile.m_position.Z + 1e-6) ?? m_lstLevel.FirstOrDefault();
        }

        /// <summary>
        /// 承载物厚度：墙厚或板厚
        /// </summary>
        protected static double GetHostWidth(Element host)
        {
            if (host is Wall wall)
            {
                return wall.Width;
            }
            // Non-wall hosts use the height of their model bounding box, and a host without a box
            // gives 0.
            BoundingBoxXYZ box = host.get_BoundingBox(null);
            return box == null ? 0 : box.Max.Z - box.Min.Z;
        }

        /// <summary>
        /// 把洞口数据写到新洞口图元上
        /// </summary>
        protected void WriteXData(Element opening, Element host, double hostWidth)
        {
            // All values are copied in internal units. The host text is looked up by using the
            // host enum as an index into the text array. m_strGuid records the new element's own
            // UniqueId, so IsContainOpeningObj can later reject elements whose stored Guid does
            // not match.
            OpeningXData data = new OpeningXData
            {
                m_strOpeningName = m_strOpeningName,
                m_strSpeciality = m_strSpecialty,
                m_strDesignUser = m_strDesignUser,
                m_strCreateOpeningDate = m_strCreateOpeningDate,
                m_strHostUniqueId = m_strHostUniqueId,
                m_strCutUniqueId = m_strCutUniqueId,
                m_strGuid = opening.UniqueId,
                m_strAxisX = m_strAxisX,
                m_strAxisY = m_strAxisY,
                m_strHostObject = StrHostObj.m_strHostObj[(int)m_eHostObject],
                m_strOpeningSize = GetOpeningSize(false),
                m_position = m_profile.m_position,
                m_eOpeningProfile = (int)m_profile.Profile,
                m_dWidth = m_profile.Width,
                m_dHeight = m_profile.Height,
                m_dHostWidth = hostWidth,
                m_dPenetrationThickness = m_dPenetration,
                m_dAngle = m_profile.m_dAngle,
                m_bIsDim = true,
            };
            // For walls the direction is the wall orientation, and the Z range is the opening's
            // own extent; a center at 3 ft with a height of 2 ft gives 2 to 4 ft.
            if (host is Wall wall)
            {
                data.m_directionProfile = wall.Orientation.Normalize();
                data.m_dMinZ = m_profile.m_position.Z - m_profile.Height / 2;
                data.m_dMaxZ = m_profile.m_position.Z + m_profile.Height / 2;
            }
            else
            {
                // For other hosts the direction is the X axis turned by the angle about Z, and the
                // Z range is the host's bounding box, or the position height when no box exists.
                data.m_directionProfile = Transform.CreateRotation(XYZ.BasisZ, m_profile.m_dAngle).OfVector(XYZ.BasisX);
                BoundingBoxXYZ box = host.get_BoundingBox(null);
                data.m_dMinZ = box?.Min.Z ?? m_profile.m_position.Z;
                data.m_dMaxZ = box?.Max.Z ?? m_profile.m_position.Z;
            }
            // WriteOpeningXData sets an entity on the element, so the caller's transaction must
            // already be open.
            data.WriteOpeningXData(opening);
        }
    }

    /// <summary>
    /// 墙上矩形洞口，可带剔凿
    /// </summary>
    public class DbRectWallOpening : DbOpeningBase
    {
        /// <summary>
        /// The cut size text is the profile's cut height alone; the cast relies on ReadOpening
        /// creating this type only for rectangular profiles.
        /// </summary>
        public override string GetCutSize(bool bWithUnit)
        {
            double cutHeight = (m_profile as OpeningProfileRect).m_cutHeight;
            return CommonInterface.ToMMText(cutHeight);
        }
    }

    /// <summary>
    /// 结构板上的洞口，用Revit自带的洞口(Opening)剪切楼板
    /// </summary>
    public class DbNativeOpening : DbOpeningBase
    {
        /// <summary>
        /// Floors are cut with a native Opening instead of a family; any host that is not a Floor
        /// returns false with no change made.
        /// </summary>
        public override bool CreateOpeningFamilyInstance(ViewScene viewScene, out Element newInstance, out Element new2D)
        {
            newInstance = null;
            new2D = null;
            Document doc = viewScene.m_viewOpening2D.Document;
            Element host = doc.GetElement(m_strHostUniqueId);
            if (!(host is Floor))
            {
                return false;
            }
            // 圆洞以十六边形近似；矩形取外接椭圆上45°起的四点，即四个角点
            bool bRect = m_profile.Profile == EOpeningProfile.Rect;
            // Rectangles use 4 points starting at 45° with radius size/√2, which lands exactly on
            // the corners. For width 2 and height 1, rx = 1.414, and the first point is
            // (1.414·cos45°, 0.707·sin45°) = (1, 0.5). Circles use 16 points at radius Width/2 and
            // Height/2.
            int count = bRect ? 4 : 16;
            double startAngle = bRect ? Math.PI / 4 : 0;
            double radiusScale = bRect ? Math.Sqrt(2) : 2;
            double rx = m_profile.Width / radiusScale;
            double ry = m_profile.Height / radiusScale;
            // Points are rotated about a vertical axis through the opening position by the profile
            // angle.
            Transform rotate = Transform.CreateRotationAtPoint(XYZ.BasisZ, m_profile.m_dAngle, m_profile.m_position);
            List<XYZ> points = new List<XYZ>();
            for (int i = 0; i < count; i++)
            {
                double a = Math.PI * 2 * i / count + startAngle;
                points.Add(rotate.OfPoint(m_profile.m_position + new XYZ(rx * Math.Cos(a), ry * Math.Sin(a), 0)));
            }
            CurveArray profile = new CurveArray();
            for (int i = 0; i < count; i++)
            {
                // The modulo closes the polygon by joining the last point back to the first.
                profile.Append(Line.CreateBound(points[i], points[(i + 1) % count]));
            }
            Transaction tran = new Transaction(doc, "创建洞口");
            try
            {
                tran.Start();
                // The true argument asks the Revit API for a cut perpendicular to the floor face.
                Opening opening = doc.Create.NewOpening(host, profile, true);
                // The native opening is also given the extended data, so labelling and lookup
                // treat it like family openings.
                WriteXData(opening, host, GetHostWidth(host));
                tran.Commit();
                newInstance = opening;
                return opening.IsValidObject;
            }
            catch (Exception)
            {
                CommonInterface.RollBackIfStarted(tran);
                return false;
            }
        }
    }
}
