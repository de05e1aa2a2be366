using System;
namespace lordaLio.Geometry
{

    //new Tolerance() with overwriting values and when it goes out of scope the values go back to their old tolerance
    public class ToleranceGlobalOverwrite : IDisposable
    {
        private Tolerance previousGlobalTol;

        public ToleranceGlobalOverwrite()
        {
            // A copy is saved before the overloads change the shared instance, so their edits do
            // not reach the saved values.
            this.previousGlobalTol = Tolerance.TheGlobal.Clone() as Tolerance;
        }
        public ToleranceGlobalOverwrite(double equalPoint) : this()
        {
            Tolerance.TheGlobal.EqualPoint = equalPoint;
        }
        public ToleranceGlobalOverwrite(double equalPoint, double equalVector) : this()
        {
            Tolerance.TheGlobal.EqualPoint = equalPoint;
            Tolerance.TheGlobal.EqualVector = equalVector;
        }

        public void Dispose()
        {
            // Restores the saved copy as a new instance. Any reference to the old global that was
            // taken during the scope keeps the overwritten values.
            Tolerance.TheGlobal = this.previousGlobalTol;
            GC.SuppressFinalize(this);
        }
    }
}
