/*
 * Keeps an opening's record on its Revit element as one Extensible Storage entity whose fields are
 * all strings. The schema is found by a fixed GUID or built on first use from FieldNames, and
 * WriteOpeningXData supplies values in that same order. Numbers are stored as invariant round-trip
 * text, points as "x,y,z", and line ids joined by ";". Reads reset every field first, so a failed
 * read leaves defaults. The Set… methods rewrite one field of an existing entity, and every write
 * needs an open transaction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Structure_OpeningCommon.OpeningEX
{
    /// <summary>
    /// 洞口扩展数据：开洞时写入洞口图元，标注与删除时读回
    /// </summary>
    public class OpeningXData
    {
        /// <summary>
        /// Data written under one schema id can only be found through that id, so changing it hides
        /// all existing stored data from Lookup.
        /// </summary>
        private static readonly Guid SchemaGuid = new Guid("3c1f6a52-8d0e-4b7a-9f41-2e6d5b0c7a19");

        /// <summary>
        /// The order here must match the values array in WriteOpeningXData, because the two are
        /// paired by index.
        /// </summary>
        private static readonly string[] FieldNames =
        {
            "OpeningName", "Speciality", "DesignUser", "CreateDate", "HostUniqueId", "CutUniqueId", "Guid",
            "AxisX", "AxisY", "HostObject", "OpeningSize", "Opening2D", "DimUniqueId", "LineGuids", "Position",
            "Direction", "Profile", "Width", "Height", "HostWidth", "Penetration", "MinZ", "MaxZ", "Angle", "IsDim",
        };

        public string m_strOpeningName;
        public string m_strSpeciality;
        public string m_strDesignUser;
        public string m_strCreateOpeningDate;
        public string m_strHostUniqueId;
        public string m_strCutUniqueId;
        /// <summary>创建时洞口图元自身的UniqueId</summary>
        public string m_strGuid;
        public string m_strAxisX;
        public string m_strAxisY;
        /// <summary>承载物文字</summary>
        public string m_strHostObject;
        /// <summary>洞口尺寸文字(mm)</summary>
        public string m_strOpeningSize;
        /// <summary>2D填充区UniqueId</summary>
        public string m_str2DUniqueId;
        /// <summary>标注(标签或文字)UniqueId</summary>
        public string m_strDimUniqueId;
        /// <summary>跟踪素线UniqueId</summary>
        public List<string> m_lstLineGuid;
        public XYZ m_position;
        /// <summary>洞口法向</summary>
        public XYZ m_directionProfile;
        public int m_eOpeningProfile;
        public double m_dWidth;
        public double m_dHeight;
        public double m_dHostWidth;
        /// <summary>穿透深度，0为贯穿</summary>
        public double m_dPenetrationThickness;
        public double m_dMinZ;
        public double m_dMaxZ;
        public double m_dAngle;
        public bool m_bIsDim;

        public OpeningXData()
        {
            Reset();
        }

        private void Reset()
        {
            m_strOpeningName = m_strSpeciality = m_strDesignUser = m_strCreateOpeningDate = string.Empty;
            m_strHostUniqueId = m_strCutUniqueId = m_strGuid = m_strAxisX = m_strAxisY = string.Empty;
            m_strHostObject = m_strOpeningSize = m_str2DUniqueId = m_strDimUniqueId = string.Empty;
            m_lstLineGuid = new List<string>();
            m_position = XYZ.Zero;
            m_directionProfile = XYZ.BasisY;
            m_eOpeningProfile = 0;
            m_dWidth = m_dHeight = m_dHostWidth = m_dPenetrationThickness = m_dMinZ = m_dMaxZ = m_dAngle = 0;
            m_bIsDim = false;
        }

        /// <summary>
        /// 获取(不存在时创建)洞口数据结构
        /// </summary>
        private static Schema GetSchema()
        {
            // Lookup returns a schema already registered in the session, so the builder runs only
            // the first time.
            Schema schema = Schema.Lookup(SchemaGuid);
            if (schema != null)
            {
                return schema;
            }
            SchemaBuilder builder = new SchemaBuilder(SchemaGuid);
            builder.SetSchemaName("OpeningXData");
            foreach (string name in FieldNames)
            {
                builder.AddSimpleField(name, typeof(string));
            }
            return builder.Finish();
        }

        /// <summary>
        /// 图元是否带有洞口扩展数据
        /// </summary>
        public static bool IsIncludeSchema(Element e)
        {
            // This uses Lookup rather than GetSchema, so a mere check never creates the schema.
            Schema schema = Schema.Lookup(SchemaGuid);
            if (e == null || schema == null)
            {
                return false;
            }
            Entity entity = e.GetEntity(schema);
            // GetEntity returns an invalid entity when the element stores none, so invalid means
            // no opening data.
            return entity != null && entity.IsValid();
        }

        /// <summary>
        /// 读取洞口扩展数据，没有时恢复缺省值并返回false
        /// </summary>
        public bool ReadOpeningXData(Element e)
        {
            // Fields are reset before the check, so a false return always leaves defaults and
            // never stale data from an earlier read.
            Reset();
            if (!IsIncludeSchema(e))
            {
                return false;
            }
            Entity entity = e.GetEntity(GetSchema());
            // The local helper turns null into an empty string, so the parsing below never sees
            // null.
            string Get(string name) => entity.Get<string>(name) ?? string.Empty;
            m_strOpeningName = Get("OpeningName");
            m_strSpeciality = Get("Speciality");
            m_strDesignUser = Get("DesignUser");
            m_strCreateOpeningDate = Get("CreateDate");
            m_strHostUniqueId = Get("HostUniqueId");
            m_strCutUniqueId = Get("CutUniqueId");
            m_strGuid = Get("Guid");
            m_strAxisX = Get("AxisX");
            m_strAxisY = Get("AxisY");
            m_strHostObject = Get("HostObject");
            m_strOpeningSize = Get("OpeningSize");
            m_str2DUniqueId = Get("Opening2D");
            m_strDimUniqueId = Get("DimUniqueId");
            // Empty entries are dropped, so an empty field gives an empty list and "a;;b" gives
            // two ids.
            m_lstLineGuid = Get("LineGuids").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            m_position = ToXYZ(Get("Position"));
            m_directionProfile = ToXYZ(Get("Direction"));
            // The profile code is parsed as a double and truncated, so "1" gives 1 (Circle), and
            // unparsable text gives 0 (Rect).
            m_eOpeningProfile = (int)ToDouble(Get("Profile"));
            m_dWidth = ToDouble(Get("Width"));
            m_dHeight = ToDouble(Get("Height"));
            m_dHostWidth = ToDouble(Get("HostWidth"));
            m_dPenetrationThickness = ToDouble(Get("Penetration"));
            m_dMinZ = ToDouble(Get("MinZ"));
            m_dMaxZ = ToDouble(Get("MaxZ"));
            m_dAngle = ToDouble(Get("Angle"));
            // Only the exact text "True", as written by bool.ToString, counts as labelled.
            m_bIsDim = Get("IsDim") == bool.TrueString;
            return true;
        }

        /// <summary>
        /// 图元带有洞口数据且为创建时的洞口本身(复制出的洞口不算)
        /// </summary>
        public bool IsContainOpeningObj(Element e, out bool bIsDim)
        {
            bIsDim = false;
            // An element whose stored Guid differs from its own UniqueId, such as one carrying
            // another element's data, is rejected; bIsDim then stays false.
            if (!ReadOpeningXData(e) || m_strGuid != e.UniqueId)
            {
                return false;
            }
            bIsDim = m_bIsDim;
            return true;
        }

        /// <summary>
        /// 写入全部洞口数据，调用者需已开启事务
        /// </summary>
        public void WriteOpeningXData(Element e)
        {
            Schema schema = GetSchema();
            // A new entity replaces any stored one, so every field is overwritten, including the
            // 2D, label and line ids.
            Entity entity = new Entity(schema);
            string[] values =
            {
                m_strOpeningName, m_strSpeciality, m_strDesignUser, m_strCreateOpeningDate, m_strHostUniqueId,
                m_strCutUniqueId, m_strGuid, m_strAxisX, m_strAxisY, m_strHostObject, m_strOpeningSize,
                m_str2DUniqueId, m_strDimUniqueId, string.Join(";", m_lstLineGuid), ToText(m_position),
                ToText(m_directionProfile), m_eOpeningProfile.ToString(CultureInfo.InvariantCulture), ToText(m_dWidth),
                ToText(m_dHeight), ToText(m_dHostWidth), ToText(m_dPenetrationThickness), ToText(m_dMinZ),
                ToText(m_dMaxZ), ToText(m_dAngle), m_bIsDim.ToString(),
            };
            for (int i = 0; i < FieldNames.Length; i++)
            {
                // Null values are stored as empty strings, because every field is a string.
                entity.Set<string>(FieldNames[i], values[i] ?? string.Empty);
            }
            e.SetEntity(entity);
        }

        public void Set2DUniqueId(string uid, Element e)
        {
            m_str2DUniqueId = uid;
            // The in-memory value always changes, but the element is updated only if it already
            // has an entity.
            SetField(e, "Opening2D", uid);
        }

        public void SetDimUniqueId(string uid, Element e)
        {
            m_strDimUniqueId = uid;
            SetField(e, "DimUniqueId", uid);
        }

        public void SetLineUniqueId(List<string> uids, Element e)
        {
            // The list is copied, so later changes to the caller's list do not affect this object.
            m_lstLineGuid = new List<string>(uids);
            SetField(e, "LineGuids", string.Join(";", uids));
        }

        private static void SetField(Element e, string name, string value)
        {
            // When the element has no entity, nothing is written to it; use WriteOpeningXData to
            // create the entity first.
            Entity entity = e.GetEntity(GetSchema());
            if (!entity.IsValid())
            {
                return;
            }
            entity.Set<string>(name, value ?? string.Empty);
            e.SetEntity(entity);
        }

        /// <summary>
        /// Round-trip "R" formatting keeps the full double value, so reading the text back gives
        /// the same number.
        /// </summary>
        private static string ToText(double value) => value.ToString("R", CultureInfo.InvariantCulture);

        private static string ToText(XYZ p) => ToText(p.X) + "," + ToText(p.Y) + "," + ToText(p.Z);

        /// <summary>
        /// Empty or unparsable text gives 0 instead of throwing.
        /// </summary>
        private static double ToDouble(string text) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;

        private static XYZ ToXYZ(string text)
        {
            string[] parts = text.Split(',');
            // Anything other than exactly three parts gives the origin, so "1,2" becomes XYZ.Zero.
            return parts.Length == 3 ? new XYZ(ToDouble(parts[0]), ToDouble(parts[1]), ToDouble(parts[2])) : XYZ.Zero;
        }
    }
}
