/*
 * Reads and writes the opening data file. It is XML whose root OpeningList element carries
 * SelectModel and Operated attributes and holds one Opening element per opening. Lengths in the
 * file are millimetres and angles are degrees; reading converts them to feet and radians, and
 * writing converts them back with lengths rounded to 0.001 mm. ReadOpening picks the opening
 * subclass from the host and profile. Both directions catch every exception, show its message in a
 * message box and return false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Autodesk.Revit.DB;
using HYCodeBase.Math;
using Structure_OpeningCommon.DataEnum;
using Structure_OpeningCommon.OpeningProfile;
using WelviVio.Controls;

namespace Structure_OpeningCommon.DbOpening
{
    /// <summary>
    /// 开洞数据文件(提资洞口表)的导入与回写。长度为毫米，角度为度。
    /// </summary>
    public class DbOpeningImpExpManager
    {
        /// <summary>
        /// The same path is used for loading and saving, so an export overwrites the file that was
        /// imported.
        /// </summary>
        private readonly string m_strXmlPath;

        /// <summary>是否已开洞，回写时记入根节点</summary>
        private bool m_bOperated;

        public DbOpeningImpExpManager(string strXmlPath)
        {
            m_strXmlPath = strXmlPath;
        }

        /// <summary>
        /// This value is written as the root Operated attribute by the next export; an import also
        /// overwrites it with the file's value.
        /// </summary>
        public void SetOpenOperatorState(bool bOperated)
        {
            m_bOperated = bOperated;
        }

        /// <summary>
        /// 读入全部提资洞口
        /// </summary>
        public bool ImportOpeningByXml(out LinkedList<DbOpeningBase> lstOpening)
        {
            // The list is created before anything can fail, so callers never get null; a failure
            // part-way leaves the openings already read in the list.
            lstOpening = new LinkedList<DbOpeningBase>();
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(m_strXmlPath);
                XmlElement root = xmlDoc.DocumentElement;
                // Only the exact text "True", as produced by bool.ToString on export, marks the
                // file as operated.
                m_bOperated = root.GetAttribute("Operated") == bool.TrueString;
                string strSelectModel = root.GetAttribute("SelectModel");
                // GetElementsByTagName matches Opening elements at any depth under the root, not
                // only direct children.
                foreach (XmlElement node in root.GetElementsByTagName("Opening"))
                {
                    DbOpeningBase opening = ReadOpening(node);
                    // Every opening receives the root's selection mode as raw text, not as a
                    // parsed enum.
                    opening.m_strSelectModel = strSelectModel;
                    lstOpening.AddLast(opening);
                }
                return true;
            }
            catch (Exception ex)
            {
                HYMessageBox.Show("开洞数据文件读取失败：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 把全部洞口连同状态与选择方式写回数据文件
        /// </summary>
        public bool ExportOpening2Xml(LinkedList<DbOpeningBase> lstOpening, ESelectModel eSelectModel)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null));
                XmlElement root = xmlDoc.CreateElement("OpeningList");
                // The enum name is written here, while import keeps it as a string.
                root.SetAttribute("SelectModel", eSelectModel.ToString());
                root.SetAttribute("Operated", m_bOperated.ToString());
                xmlDoc.AppendChild(root);
                foreach (DbOpeningBase opening in lstOpening)
                {
                    root.AppendChild(WriteOpening(xmlDoc, opening));
                }
                // Saving replaces the whole file; openings missing from the list are dropped from
                // it.
                xmlDoc.Save(m_strXmlPath);
                return true;
            }
            catch (Exception ex)
            {
                HYMessageBox.Show("开洞数据文件保存失败：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Missing attributes fall back to defaults: the zero enum member (Wall, Rect, NONE,
        /// NoOperating), zero for numbers, and an empty string for text.
        /// </summary>
        private static DbOpeningBase ReadOpening(XmlElement node)
        {
            EHostObject eHost = ReadEnum<EHostObject>(node, "Host");
            EOpeningProfile eProfile = ReadEnum<EOpeningProfile>(node, "Profile");
            DbOpeningBase opening;
            OpeningProfileBase profile;
            // Any profile other than Circle, including a missing attribute, is read as a rectangle
            // with width, height and cut height.
            if (eProfile == EOpeningProfile.Circle)
            {
                profile = new OpeningProfileCircle { m_diameter = ReadLength(node, "Diameter") };
            }
            else
            {
                profile = new OpeningProfileRect
                {
                    m_width = ReadLength(node, "Width"),
                    m_height = ReadLength(node, "Height"),
                    m_cutHeight = ReadLength(node, "CutHeight"),
                };
            }
            // StructPanel hosts always get native floor openings, whatever their shape.
            // Rectangular wall openings get the subclass that reports cut size. Circular wall
            // openings and all Floor openings use the base family path.
            if (eHost == EHostObject.StructPanel)
            {
                opening = new DbNativeOpening();
            }
            else if (eHost == EHostObject.Wall && eProfile == EOpeningProfile.Rect)
            {
                opening = new DbRectWallOpening();
            }
            else
            {
                opening = new DbOpeningBase();
            }
            // Millimetres become feet, so an X of 1524 gives 5 ft.
            profile.m_position = new XYZ(ReadLength(node, "X"), ReadLength(node, "Y"), ReadLength(node, "Z"));
            // Degrees become radians, so an Angle of 90 gives π/2.
            profile.m_dAngle = ReadDouble(node, "Angle") * Math.PI / 180;
            opening.m_profile = profile;
            opening.m_eHostObject = eHost;
            opening.m_eCutObject = ReadEnum<ECutObject>(node, "CutObject");
            opening.m_eOpeningState = ReadEnum<EOpeningState>(node, "State");
            opening.m_strSpecialty = node.GetAttribute("Specialty");
            opening.m_strDesignUser = node.GetAttribute("Designer");
            opening.m_strDesignDate = node.GetAttribute("DesignDate");
            opening.m_strHostUniqueId = node.GetAttribute("HostUniqueId");
            opening.m_strCutUniqueId = node.GetAttribute("CutUniqueId");
            opening.m_strAxisX = node.GetAttribute("AxisX");
            opening.m_strAxisY = node.GetAttribute("AxisY");
            opening.m_strFloorPlan = node.GetAttribute("FloorPlan");
            opening.m_strRemark = node.GetAttribute("Remark");
            opening.m_dPenetration = ReadLength(node, "Penetration");
            opening.m_strGuid = node.GetAttribute("Guid");
            opening.m_strOpeningName = node.GetAttribute("OpeningName");
            opening.m_strCreateOpeningDate = node.GetAttribute("CreateDate");
            return opening;
        }

        /// <summary>
        /// Mirrors ReadOpening, and the attribute names must match there exactly for a save
        /// followed by a load to restore the same data.
        /// </summary>
        private static XmlElement WriteOpening(XmlDocument xmlDoc, DbOpeningBase opening)
        {
            XmlElement node = xmlDoc.CreateElement("Opening");
            OpeningProfileBase profile = opening.m_profile;
            node.SetAttribute("Specialty", opening.m_strSpecialty);
            node.SetAttribute("Designer", opening.m_strDesignUser);
            node.SetAttribute("DesignDate", opening.m_strDesignDate);
            node.SetAttribute("Host", opening.m_eHostObject.ToString());
            node.SetAttribute("HostUniqueId", opening.m_strHostUniqueId);
            node.SetAttribute("CutObject", opening.m_eCutObject.ToString());
            node.SetAttribute("CutUniqueId", opening.m_strCutUniqueId);
            node.SetAttribute("Profile", profile.Profile.ToString());
            node.SetAttribute("X", ToMM(profile.m_position.X));
            node.SetAttribute("Y", ToMM(profile.m_position.Y));
            node.SetAttribute("Z", ToMM(profile.m_position.Z));
            if (profile is OpeningProfileRect rect)
            {
                node.SetAttribute("Width", ToMM(rect.m_width));
                node.SetAttribute("Height", ToMM(rect.m_height));
                node.SetAttribute("CutHeight", ToMM(rect.m_cutHeight));
            }
            else
            {
                // The circle diameter is written from the profile width and read back into
                // m_diameter.
                node.SetAttribute("Diameter", ToMM(profile.Width));
            }
            // The angle is written in degrees with round-trip formatting and invariant culture, so
            // π/2 is written as 90.
            node.SetAttribute("Angle", (profile.m_dAngle * 180 / Math.PI).ToString("R", CultureInfo.InvariantCulture));
            node.SetAttribute("Penetration", ToMM(opening.m_dPenetration));
            node.SetAttribute("AxisX", opening.m_strAxisX);
            node.SetAttribute("AxisY", opening.m_strAxisY);
            node.SetAttribute("FloorPlan", opening.m_strFloorPlan);
            node.SetAttribute("Remark", opening.m_strRemark);
            node.SetAttribute("State", opening.m_eOpeningState.ToString());
            node.SetAttribute("Guid", opening.m_strGuid);
            node.SetAttribute("OpeningName", opening.m_strOpeningName);
            node.SetAttribute("CreateDate", opening.m_strCreateOpeningDate);
            return node;
        }

        /// <summary>
        /// An empty attribute gives default(T), the zero member. Parsing ignores case, and an
        /// unknown name throws, which ends the whole import in its catch.
        /// </summary>
        private static T ReadEnum<T>(XmlElement node, string name) where T : struct
        {
            string text = node.GetAttribute(name);
            return text == string.Empty ? default(T) : (T)Enum.Parse(typeof(T), text, true);
        }

        private static double ReadDouble(XmlElement node, string name)
        {
            string text = node.GetAttribute(name);
            // Invariant culture makes "1.5" parse the same on every system locale; malformed text
            // throws.
            return text == string.Empty ? 0 : double.Parse(text, CultureInfo.InvariantCulture);
        }

        private static double ReadLength(XmlElement node, string name)
        {
            return UnitUtility.MMToFeet(ReadDouble(node, name));
        }

        private static string ToMM(double feet)
        {
            // Rounding to three decimals in millimetres makes 5 ft come out as "1524".
            return Math.Round(UnitUtility.FeetToMM(feet), 3).ToString(CultureInfo.InvariantCulture);
        }
    }
}
