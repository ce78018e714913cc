/*
 * Groups 3D opening elements whose opening extended data share one creation date, designer and
 * speciality. OpeningDataIni copies these three values from an element and adds it to the list.
 * Equals matches another element's extended data against them, reloading them from the first
 * listed element first. RemoveOpenings deletes every listed 3D opening and its linked 2D opening
 * and lines in one transaction, under a cancellable progress bar. CompareTo orders groups newest
 * first. m_doc must be set before GetOpening2D or RemoveOpenings, since both resolve ids through
 * it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using HYCodeBase.WinForm;
using WelviVio.ProgressBar;
using WelviVio.Revit;

using Structure_OpeningCommon.OpeningEX;


namespace Structure_OpeningCreate
{
    /// <summary>
    /// 3D开洞的类型
    /// </summary>
    public class OpeningData : IComparable<OpeningData>
    {
        /// <summary>
        /// 空间Doc引用
        /// </summary>
        public Document m_doc;
        /// <summary>
        /// 3D开洞集合
        /// </summary>
        public List<Element> m_ListOpening3D;
        /// <summary>
        /// 开洞专业
        /// </summary>
        public string m_strSpeciality;
        /// <summary>
        /// 开洞设计者
        /// </summary>
        public string m_strUserName;
        /// <summary>
        /// 创建日期
        /// </summary>
        public string m_strCreateData;

        /// <summary>
        /// The date, designer and speciality stay null until OpeningDataIni or SetOpeningData fills
        /// them.
        /// </summary>
        public OpeningData()
        {
            m_ListOpening3D = new List<Element>();
        }

        /// <summary>
        /// 当3D开洞集合存在时，读取开洞扩展信息
        /// </summary>
        void SetOpeningData()
        {
            // Only the first element is read, so the group's fields follow that one element. With
            // an empty list, the fields keep their old values.
            if (m_ListOpening3D.Count > 0)
            {
                Element e = m_ListOpening3D[0];
                OpeningXData OpeningExtender = new OpeningXData();
                if (e == null || OpeningExtender == null)
                {
                    return;
                }
                OpeningExtender.ReadOpeningXData(e);
                m_strCreateData = OpeningExtender.m_strCreateOpeningDate;
                m_strSpeciality = OpeningExtender.m_strSpeciality;
                m_strUserName = OpeningExtender.m_strDesignUser;
            }
        }

        /// <summary>
        /// 初始化开洞信息，参考开洞父图元
        /// </summary>
        /// <param name="opening">开洞父图元</param>
        public void OpeningDataIni(Element opening)
        {
            // Every call overwrites the three fields, while the list keeps every element passed
            // in.
            OpeningXData OpeningExtender = new OpeningXData();
            if (opening == null || OpeningExtender == null)
            {
                return;
            }

            OpeningExtender.ReadOpeningXData(opening);
            m_strCreateData = OpeningExtender.m_strCreateOpeningDate;
            m_strSpeciality = OpeningExtender.m_strSpeciality;
            m_strUserName = OpeningExtender.m_strDesignUser;
            
            m_ListOpening3D.Add(opening);
        }

        /// <summary>
        /// 重写Equals方法，用于从父图元中快速找到开洞信息
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Matching therefore follows m_ListOpening3D[0], not the element from the latest
            // OpeningDataIni call. Non-Element arguments return false.
            SetOpeningData();
            Element e = obj as Element;
            OpeningXData OpeningExtender = new OpeningXData();
            if (e == null || OpeningExtender == null)
            {
                return false;
            }
            OpeningExtender.ReadOpeningXData(e);
            // All three strings must compare equal under string.CompareTo, which is
            // culture-sensitive. Any one mismatch returns false.
            if (OpeningExtender.m_strCreateOpeningDate.CompareTo(m_strCreateData) != 0)
            {
                return false;
            }
            if (OpeningExtender.m_strDesignUser.CompareTo(m_strUserName) != 0)
            {
                return false;
            }
            if (OpeningExtender.m_strSpeciality.CompareTo(m_strSpeciality) != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取2D开洞元素列表，包含2D开洞与开洞线
        /// </summary>
        /// <param name="e">3D开洞父图元</param>
        /// <returns>2D开洞集合</returns>
        List<Element> GetOpening2D(Element e)
        {
            List<Element> lstElemnt = new List<Element>();
            OpeningXData OpeningExtender = new OpeningXData();
            if (e == null || OpeningExtender == null)
            {
                return null;
            }

            OpeningExtender.ReadOpeningXData(e);

            string str2DUniqueId = OpeningExtender.m_str2DUniqueId;
            if (str2DUniqueId != null)
            {
                // The string overload of GetElement resolves a UniqueId. Ids that no longer
                // resolve are skipped rather than added as null.
                Element e2D = m_doc.GetElement(str2DUniqueId);
                if (e2D != null)
                {
                    lstElemnt.Add(e2D);
                }
            }
            List<string> strListguid = OpeningExtender.m_lstLineGuid;
            if (strListguid != null)
            {
                foreach (string s in strListguid)
                {
                    Element e2D = m_doc.GetElement(s);
                    if (e2D != null)
                    {
                        lstElemnt.Add(e2D);
                    }
                }
            }
            return lstElemnt;
        }

        public bool RemoveOpenings(WindowHandle m_HWndRevit)
        {
            // The bar's maximum is the number of 3D openings, and it advances one step per
            // opening.
            ProgressBarForm pbForm = new ProgressBarForm(m_ListOpening3D.Count, ProgressBarStyle.Blocks, true);
            pbForm.Text = "正在删除开洞。。。。。。";
            pbForm.ShowInTaskbar = false;
            pbForm.Show(m_HWndRevit);

            // One transaction covers every deletion, so the whole batch commits or rolls back
            // together.
            Transaction tran = new Transaction(m_doc);
            try
            {
                tran.Start("删除开洞");

                foreach (Element element in m_ListOpening3D)
                {
                    List<Element> element2Ds = GetOpening2D(element);
                    foreach (Element element2D in element2Ds)
                    {
                        m_doc.DeleteElement(element2D);
                    }
                    m_doc.DeleteElement(element);

                    pbForm.RefreshProgressBar();
                    // Cancellation is checked after each opening. Rolling back restores everything
                    // already deleted in this call, and the method returns false.
                    if (pbForm.m_stopTag==true)
                    {
                        tran.RollBack();
                        pbForm.Dispose();
                        return false;
                    }    

                }
                tran.Commit();
                pbForm.Dispose();
            }
            catch
            {
                // Any exception in the loop ends the same way as a cancel: full rollback, bar
                // closed, false returned.
                tran.RollBack();
                pbForm.Dispose();
                return false;
            }

            return true;

        }

        /// <summary>
        /// 依据创建时间对3D开洞对象排序
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(OpeningData other)
        {
            // The date is parsed before the null check, so an unparsable date throws even when
            // other is null. A null string converts to DateTime.MinValue and sorts last.
            DateTime myTime = System.Convert.ToDateTime(m_strCreateData);
            if (other == null)
            {
                // A null other returns -1, placing this instance ahead of null entries.
                return (-1);
            }
            DateTime otherTime = System.Convert.ToDateTime(other.m_strCreateData);
            // This sorts newest first. An earlier date returns 1, a later one -1 and an equal one 0.
            if (myTime.CompareTo(otherTime) < 0)
            {
                return (1);
            }
            else if (myTime.CompareTo(otherTime) > 0)
            {
                return (-1);
            }
            return (0);
        }
    }
}
