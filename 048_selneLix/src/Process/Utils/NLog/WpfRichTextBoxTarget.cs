using NLog;
using NLog.Config;
using NLog.Targets;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace selneLix.Process.Utils.NLog
{
    /// <summary>
    /// NLog target that keeps every rendered message with its level and shows, in a WPF RichTextBox,
    /// the messages of the levels switched on. Word colouring follows the WordColoringRules.
    /// </summary>
    [Target("WpfRichTextBox")]
    public class WpfRichTextBoxTarget : TargetWithLayout
    {
        /// <summary>
        /// Every message is kept whatever its level, so that switching levels can rebuild the text.
        /// Access is guarded by m_objLock because Write and the UI thread both touch it.
        /// </summary>
        private readonly List<KeyValuePair<LogLevel, string>> m_lstMsgs = new List<KeyValuePair<LogLevel, string>>();
        private readonly object m_objLock = new object();

        public RichTextBox TargetRichTextBox { get; set; }

        [ArrayParameter(typeof(WpfRichTextBoxWordColoringRule), "word-highlighting")]
        public IList<WpfRichTextBoxWordColoringRule> WordColoringRules { get; } = new List<WpfRichTextBoxWordColoringRule>();

        public bool ShowDebugMessages { get; set; } = true;
        public bool ShowInfoMessages { get; set; } = true;
        public bool ShowWarningMessages { get; set; } = true;
        public bool ShowErrorMessages { get; set; } = true;

        protected override void Write(LogEventInfo logEvent)
        {
            // Rendered outside the lock, so rendering does not block other writers.
            string strMsg = Layout.Render(logEvent);
            lock (m_objLock)
            {
                m_lstMsgs.Add(new KeyValuePair<LogLevel, string>(logEvent.Level, strMsg));
            }
            if (IsLevelShown(logEvent.Level))
            {
                // Hidden levels are only stored. Shown ones are appended on the box's dispatcher
                // thread.
                RunOnRichTextBox(() => AppendMsg(strMsg));
            }
        }

        public int GetNumOfMsgsByLogLevel(LogLevel logLevel)
        {
            lock (m_objLock)
            {
                // Counts hidden messages too, and only this exact level.
                return m_lstMsgs.Count(m => m.Key == logLevel);
            }
        }

        /// <summary>
        /// Switches the shown levels to the given ones and rebuilds the text.
        /// </summary>
        public void SetMsgsByLogLevels(List<LogLevel> lstLogLevels)
        {
            ShowDebugMessages = lstLogLevels.Contains(LogLevel.Debug);
            ShowInfoMessages = lstLogLevels.Contains(LogLevel.Info);
            ShowWarningMessages = lstLogLevels.Contains(LogLevel.Warn);
            ShowErrorMessages = lstLogLevels.Contains(LogLevel.Error);
            UpdateLogMsgs();
        }

        /// <summary>
        /// Rebuilds the text from the kept messages of the shown levels.
        /// </summary>
        public void UpdateLogMsgs()
        {
            List<string> lstMsgs;
            lock (m_objLock)
            {
                // The snapshot is copied under the lock, so rebuilding on the UI thread does not
                // hold it while Write adds messages.
                lstMsgs = m_lstMsgs.Where(m => IsLevelShown(m.Key)).Select(m => m.Value).ToList();
            }
            RunOnRichTextBox(() =>
            {
                TargetRichTextBox.Document.Blocks.Clear();
                foreach (string strMsg in lstMsgs)
                    AppendMsg(strMsg);
            });
        }

        private bool IsLevelShown(LogLevel logLevel)
        {
            if (logLevel == LogLevel.Debug) return ShowDebugMessages;
            if (logLevel == LogLevel.Info) return ShowInfoMessages;
            if (logLevel == LogLevel.Warn) return ShowWarningMessages;
            if (logLevel == LogLevel.Error) return ShowErrorMessages;
            // Levels other than these four, such as Trace and Fatal, are always shown.
            return true;
        }

        private void RunOnRichTextBox(System.Action action)
        {
            // With no box set, messages are still kept and appear after UpdateLogMsgs once a box
            // is assigned.
            if (TargetRichTextBox == null) return;
            if (TargetRichTextBox.Dispatcher.CheckAccess()) action();
            else TargetRichTextBox.Dispatcher.Invoke(action);
        }

        private void AppendMsg(string strMsg)
        {
            Paragraph paragraph = new Paragraph { Margin = new System.Windows.Thickness(0) };
            int iPos = 0;
            foreach (Match match in GetMatches(strMsg))
            {
                // Text between coloured matches is added without styling.
                if (match.Item2.Index > iPos)
                    paragraph.Inlines.Add(new Run(strMsg.Substring(iPos, match.Item2.Index - iPos)));
                Run run = new Run(match.Item2.Value) { FontStyle = match.Item1.Style, FontWeight = match.Item1.Weight };
                // "Empty" means no colour is set. Any other text goes to BrushConverter, such as
                // "Red" or "#FF0000".
                if (match.Item1.FontColor != "Empty")
                    run.Foreground = (Brush)new BrushConverter().ConvertFromString(match.Item1.FontColor);
                if (match.Item1.BackgroundColor != "Empty")
                    run.Background = (Brush)new BrushConverter().ConvertFromString(match.Item1.BackgroundColor);
                paragraph.Inlines.Add(run);
                iPos = match.Item2.Index + match.Item2.Length;
            }
            if (iPos < strMsg.Length)
                paragraph.Inlines.Add(new Run(strMsg.Substring(iPos)));
            TargetRichTextBox.Document.Blocks.Add(paragraph);
            TargetRichTextBox.ScrollToEnd();
        }

        private IEnumerable<Match> GetMatches(string strMsg)
        {
            int iPos = 0;
            foreach (Match match in WordColoringRules
                .SelectMany(r => r.CompiledRegex.Matches(strMsg).Cast<System.Text.RegularExpressions.Match>().Select(m => new Match(r, m)))
                .OrderBy(m => m.Item2.Index))
            {
                // Overlapping matches are dropped: the one starting first wins. With "error" at 0
                // to 5 and "or" at 3 to 5, only "error" is coloured. For equal starts, the order
                // of the rules decides.
                if (match.Item2.Index < iPos) continue;
                iPos = match.Item2.Index + match.Item2.Length;
                yield return match;
            }
        }

        /// <summary>
        /// Item1 is the rule that matched, Item2 the regex match.
        /// </summary>
        private class Match : System.Tuple<WpfRichTextBoxWordColoringRule, System.Text.RegularExpressions.Match>
        {
            public Match(WpfRichTextBoxWordColoringRule rule, System.Text.RegularExpressions.Match match) : base(rule, match) { }
        }
    }
}
