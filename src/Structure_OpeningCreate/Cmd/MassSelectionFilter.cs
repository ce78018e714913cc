/*
 * Limits rectangle picks to elements that carry the opening schema and whose ElementId is a key of
 * the command's shared opening dictionary; references are never accepted.
 */
namespace Structure_OpeningCreate.Cmd
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI.Selection;
    using Structure_OpeningCommon.OpeningEX;

    public class MassSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            if (OpeningXData.IsIncludeSchema(element))
            {
                // The keys are scanned one by one for each element the pick tests.
                foreach (Element key in CmdOpeningDimension.GetOpenings().Keys)
                {
                    if (key.Id == element.Id)
                    {
                        return true;
                    }
                }

                return false;
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
