/*
 * Counts, per opening name, the non-type Generic Model elements in a document that carry readable
 * opening extended data. CountOpenings empties the static count table, passes every collected
 * element through CollectOpening, then returns the tally for the requested name, or 0.
 * CollectOpening also records each counted element under its name in a second static table.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Structure_OpeningCommon.OpeningEX;

namespace OpeningRegistry
{
	internal class OpeningNameCounter
	{
		private static Dictionary<string, List<Element>> elementsByName = new Dictionary<string, List<Element>>();

		private static Dictionary<string, int> countByName = new Dictionary<string, int>();

		public static int CountOpenings(Document doc, string openingName)
		{
			// Counts are static and would otherwise carry over from earlier calls.
			countByName.Clear();
			FilteredElementCollector collector = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_GenericModel).WhereElementIsNotElementType();
			OpeningXData openingData = new OpeningXData();
			foreach (Element item in collector)
			{
				CollectOpening(item, openingData);
			}
			// Walking the keys is a plain lookup, so a name seen in no element returns 0.
			foreach (string key in countByName.Keys)
			{
				if (key == openingName)
				{
					return countByName[key];
				}
			}
			return 0;
		}

		private static Dictionary<string, int> CollectOpening(Element element, OpeningXData openingData)
		{
			if (!openingData.ReadOpeningXData(element))
			{
				return countByName;
			}
			try
			{
				if (countByName.ContainsKey(openingData.m_strOpeningName))
				{
					int count = countByName[openingData.m_strOpeningName];
					// A repeated name is split on "号", and the part after it is used if it is
					// larger than the stored count. For example, "A号3" seen twice goes from 1 to
					// 3. If nothing follows "号", the index throws, the catch returns, and the
					// element is not recorded.
					if (int.TryParse(openingData.m_strOpeningName.Split(new string[1] { "号" }, StringSplitOptions.RemoveEmptyEntries)[1], out var result) && result > count)
					{
						countByName[openingData.m_strOpeningName] = result;
					}
				}
				else
				{
					countByName.Add(openingData.m_strOpeningName, 1);
				}
			}
			catch
			{
				return countByName;
			}
			if (elementsByName.ContainsKey(openingData.m_strOpeningName))
			{
				elementsByName[openingData.m_strOpeningName].Add(element);
			}
			else
			{
				List<Element> value = new List<Element> { element };
				elementsByName.Add(openingData.m_strOpeningName, value);
			}
			return countByName;
		}
	}
}
