/*
 * Bit flags for how an argument may occur, plus a delegate that receives error message text.
 */
using System;

namespace lordaLio.Applications
{
    [Flags]
    public enum ArgumentType
    {
        Required            = 0x0001,
        Unique              = 0x0002,
        Multiple            = 0x0004,
        AtMostOnce          = 0x0000,
        /// <summary>
        /// Shares the Multiple bit, so LastOccurenceWins and Multiple compare equal.
        /// </summary>
        LastOccurenceWins   = 0x0004,
        MultipleUnique      = Unique | Multiple
    }

    public delegate void ErrorReporter(string message);
}
