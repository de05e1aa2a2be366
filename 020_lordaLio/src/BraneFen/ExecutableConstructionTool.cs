/*
 * Base for construction tools built from an HsbMap and an Element, which subclasses run through
 * Execute.
 */
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
    public abstract class ExecutableConstructionTool : ConstructionTool
    {
        public abstract void Execute();

        public ExecutableConstructionTool(HsbMap map, Element element) : base(map, element) {
        }
    }
}
