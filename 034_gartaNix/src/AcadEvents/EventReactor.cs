/*
 * Raises the static CommandEnded event with the finished command's name wrapped in
 * AcadCommandEventArgs, calling BubleWindowManager.registerEvents first on each trigger.
 */
using System;

namespace gartaNix.AcadEvents
{
    public abstract class EventReactor
    {
        public static event EventHandler CommandEnded;
        public static void TriggerCommandEnded(string strCommandName)
        {
            BubleWindowManager.registerEvents();
            AcadCommandEventArgs args = new AcadCommandEventArgs(strCommandName);
            // Without subscribers the event is null, so nothing is raised; handlers receive a null
            // sender.
            if (CommandEnded != null) CommandEnded(null, args);
        }

    }

    public class AcadCommandEventArgs : EventArgs
    {
        public string CommandName { get; private set; }

        public AcadCommandEventArgs(string strCommandName)
        {
            CommandName = strCommandName;
        }
    }
}
