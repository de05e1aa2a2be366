using System;

namespace elleFen
{
    public static class Program
    {
        /// <summary>
        /// elleFen's App does all its work in its constructor and shuts itself down.
        /// </summary>
        [STAThread]
        static void Main()
        {
            new App();
        }
    }
}
