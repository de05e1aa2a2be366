/*
 * Sends a numbering equality check to the beam, sheet or panel comparer that matches the runtime
 * type of both objects. All three comparers are built once from the same settings.
 */
using garviNix.Model;
using System;

namespace lordaLio.BraneFen.Comparers
{
    class NumberingComparer : INumberingComparer<INumberedObject>
    {
        private readonly NumberingSettings settings;
        private INumberingComparer<Beam> beamNumberingComparer;
        private INumberingComparer<Sheet> sheetNumberingComparer;
        private INumberingComparer<Sip> panelNumberingComparer;

        public NumberingComparer(NumberingSettings settings)
        {
            this.settings = settings;

            beamNumberingComparer = new BeamNumberingComparer(settings);
            sheetNumberingComparer = new SheetNumberingComparer(settings);
            panelNumberingComparer = new PanelNumberingComparer(settings);
        }


        /// <inheritdoc />
        public bool Equals(INumberedObject x, INumberedObject y)
        {
            // Objects of different runtime types never match. Because this is an exact type test,
            // a subtype of Beam matches only the same subtype.
            if (x.GetType() != y.GetType())
                return false;

            if (x is Beam beam)
                if (y is Beam beamB)
                    return beamNumberingComparer.Equals(beam, beamB);

            if (x is Sheet sheet)
                if (y is Sheet sheetB)
                    return sheetNumberingComparer.Equals(sheet, sheetB);

            if (x is Sip panel)
                if (y is Sip panelB)
                    return panelNumberingComparer.Equals(panel, panelB);

            // An object of a type with no dedicated comparer is never equal to anything, not even
            // to itself.
            return false;
        }
    }
}
