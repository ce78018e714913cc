// Stand-in for the maker's TopologySearch library (the sorted levels of a document): not the real code.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace TopologySearch.LoopSearch
{
    public static class Common
    {
        /// <summary>The document's levels with minElevation &lt;= Elevation &lt;= maxElevation, lowest first.</summary>
        public static List<Level> GetSortLevels(Document doc, double minElevation, double maxElevation)
        {
            return new FilteredElementCollector(doc)
                .OfClass(typeof(Level))
                .Cast<Level>()
                .Where(level => minElevation <= level.Elevation && level.Elevation <= maxElevation)
                .OrderBy(level => level.Elevation)
                .ToList();
        }
    }
}
