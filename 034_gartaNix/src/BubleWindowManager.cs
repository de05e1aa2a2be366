/*
 * Defers bubble windows until after a CAD command finishes. Each manager pairs a window with a
 * document id and adds itself to a shared static list when constructed. processBubleWindows runs
 * on CommandEnded once registerEvents has subscribed it. On each run, a manager whose timer hasn't
 * fired starts its 10 ms timer. A manager whose tick has marked it expired has its window shown
 * through Portal.Imp and is then dropped from the list.
 */
using System;
using System.Collections.Generic;
using gartaNix.AcadEvents;
using System.Collections;

namespace gartaNix
{
    public class BubleWindowManager
    {
        private unsafe void* m_pDocId = null;
        private System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();
        private bool m_bTimerExpired = false;
        private BubbleWindowControl m_bubleWindow = null;
        /// <summary>
        /// Shared by every instance; a manager stays here, and so stays reachable, until it is
        /// removed after its window is shown.
        /// </summary>
        private static ArrayList m_arBubleManagers = new ArrayList();
        private static bool m_bEventsRegistered = false;

        public unsafe void* DocumentId
        {
            get { return m_pDocId; }
        }

        public bool TimerExpired
        {
            get { return m_bTimerExpired; }
            set { m_bTimerExpired = value; }
        }

        private BubbleWindowControl BubbleWindowControl
        {
            get { return m_bubleWindow; }
        }

        public static ArrayList BubleManagers
        {
            get { return m_arBubleManagers; }
        }


        public unsafe BubleWindowManager(void * pDocumentId, BubbleWindowControl bubleWindow)
        {
            m_pDocId = pDocumentId;
            m_bubleWindow = bubleWindow;
            m_timer.Interval = 10;
            m_timer.Tick += new EventHandler(timer_Tick);
            m_arBubleManagers.Add(this);
        }

        /// <summary>
        /// A window therefore needs at least two CommandEnded events: one to start the timer and a
        /// later one, after the tick, to show it.
        /// </summary>
        public static unsafe void processBubleWindows(object obj, EventArgs args)
        {
            foreach (BubleWindowManager buble in m_arBubleManagers)
            {
                if (buble.m_bTimerExpired == false)
                    buble.m_timer.Start();
                else
                    Portal.Imp.showBubleWindow(buble.m_bubleWindow, buble.m_pDocId);
            }

            removeOldBubleManagers();
        }

        public static void removeOldBubleManagers()
        {

            ArrayList lArBubleManagers = m_arBubleManagers;

            // Walks backwards so that removing an entry doesn't shift the indexes still to be
            // visited; the local refers to the same list, not a copy.
            for (int i = lArBubleManagers.Count - 1; i >= 0; i--)
            {
                BubleWindowManager buble = (BubleWindowManager)lArBubleManagers[i];
                if (buble.m_bTimerExpired)
                {
                    m_arBubleManagers.Remove(buble);
                }
            }
        }

        private void timer_Tick(Object sender, System.EventArgs e)
        {
            m_bTimerExpired = true;
            m_timer.Stop();
        }

        public static void registerEvents()
        {
            // Guards against subscribing twice, which would process every manager twice per
            // command.
            if (m_bEventsRegistered)
                return;

            AcadEvents.EventReactor.CommandEnded += new EventHandler(processBubleWindows);
            m_bEventsRegistered = true;
        }

    }
}
