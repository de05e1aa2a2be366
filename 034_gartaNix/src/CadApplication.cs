/*
 * Keeps one shared CadApplication, built by the static constructor, and raises a static loaded
 * event with it as sender whenever OnCadAppLoaded is called.
 */
using System;

namespace gartaNix
{
    public class CadApplication
    {
        private static CadApplication theApp;

        private CadApplication() { }

        static CadApplication()
        {
            theApp = new CadApplication();
        }

        public static CadApplication Application
        {
            get { return theApp; }
        }

        public static event EventHandler CadAppLoaded;

        public static void OnCadAppLoaded()
        {
            // With no subscribers the event is null, so nothing is raised.
            if (CadAppLoaded != null)
            {
                CadAppLoaded(theApp, new EventArgs());
            }
        }
    }
}
