/*
 * A CSG tool that combines the incoming body with the body of another CSG part through the shared
 * provider's Boolean operation. The operation is Subtract unless Operation is set otherwise.
 * Transforms and clones pass to the second operand only when one is present.
 */
namespace lordaLio.Geometry.CSGBody
{
    public class CsgBooleanTool : ICsgTool
    {
        public BodyBooleanOperation Operation { get; set; }
        public ICsgPart SecondOperand { get; set; }

        public CsgBooleanTool()
        {
            Operation = BodyBooleanOperation.Subtract;
            SecondOperand = null;
        }

        public CsgBooleanTool(ICsgPart secondOperand)
        {
            Operation = BodyBooleanOperation.Subtract;
            SecondOperand = secondOperand;
        }

        public IABody ApplyTool(IABody bdOriginal)
        {
            // The incoming body is the first operand, so under Subtract the second part's volume
            // is removed from it. The second part's body is rebuilt from the part on every call.
            return ABodyCurrentProvider.Instance.DoBoolean(bdOriginal, SecondOperand.GetBody(), Operation);
        }

        public bool IsInvalid()
        {
            // A missing second operand counts as valid.
            return SecondOperand != null && SecondOperand.IsInvalid();
        }

        public void TransformBy(Vector3d vecTranslate)
        {
            if (SecondOperand != null)
            {
                SecondOperand.TransformBy(vecTranslate);
            }
        }

        public void TransformBy(CoordSys csTrans)
        {
            if (SecondOperand != null)
            {
                SecondOperand.TransformBy(csTrans);
            }
        }

        public object Clone()
        {
            // Operation is copied explicitly because the constructor always sets it to Subtract.
            return new CsgBooleanTool(SecondOperand == null ? null : SecondOperand.Clone() as ICsgPart) { Operation = Operation };
        }
    }
}
