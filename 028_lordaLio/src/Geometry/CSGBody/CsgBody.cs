/*
 * Combines an optional main part with an ordered list of tools into one CSG body. Transforms and
 * clones pass to the main part, when present, and to every tool. GetBody builds the main part's
 * body and then passes it through each tool in list order, so each tool's result is the next
 * tool's input. Because subtraction and cuts are not interchangeable, reordering Tools can change
 * the result.
 */
using System.Linq;
using System.Collections.Generic;

namespace lordaLio.Geometry.CSGBody
{
    public class CsgBody : ICsgPart
    {
        public ICsgPart MainPart { get; set; }
        public List<ICsgTool> Tools { get; private set; }
        public CsgBody()
        {
            MainPart = null;
            Tools = new List<ICsgTool>();
        }
        public CsgBody(ICsgPart mainPart)
        {
            MainPart = mainPart;
            Tools = new List<ICsgTool>();
        }

        #region interface implementation
        public void TransformBy(Vector3d vecTranslate)
        {
            if (MainPart != null)
            {
                MainPart.TransformBy(vecTranslate);
            }
            Tools.ForEach(b => b.TransformBy(vecTranslate));
        }

        public void TransformBy(CoordSys csTrans)
        {
            if (MainPart != null)
            {
                MainPart.TransformBy(csTrans);
            }
            Tools.ForEach(b => b.TransformBy(csTrans));
        }

        public object Clone()
        {
            // The initializer replaces the constructor's empty list with clones of each tool, so
            // the two bodies share no tool objects.
            return new CsgBody(MainPart == null ? null : MainPart.Clone() as ICsgPart) { Tools = Tools.Select(b => b.Clone() as ICsgTool).ToList() };
        }

        public bool IsInvalid()
        {
            // A null main part counts as valid, so only the tools decide in that case.
            return (MainPart != null && MainPart.IsInvalid()) || Tools.Any(b => b.IsInvalid());
        }
        #endregion

        public IABody GetBody()
        {
            // Without a main part the first tool receives null, and a body with no main part and
            // no tools returns null.
            IABody bdMain = null;

            if (MainPart != null)
            {
                bdMain = MainPart.GetBody();
            }

            foreach (var t in Tools)
            {
                // Example: with a box part and two drill tools, the box body goes into the first
                // drill, and that drilled body goes into the second.
                bdMain = t.ApplyTool(bdMain);
            }

            return bdMain;
        }
    }
}
