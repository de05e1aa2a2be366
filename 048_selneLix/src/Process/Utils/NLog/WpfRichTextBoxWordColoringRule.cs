/*
 * Describes one NLog coloring rule for a WPF rich text box: which text to match, and the font
 * color, background, style and weight to apply. The match is set either as a raw regular
 * expression or as literal text, and CompiledRegex turns it into a Regex object. That Regex is
 * built on first access and cached.
 */
using NLog.Config;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;

namespace selneLix.Process.Utils.NLog
{
    /// <summary>
    /// This attribute lets NLog create the rule and set its properties from logging configuration.
    /// </summary>
    [NLogConfigurationItem]
    public class WpfRichTextBoxWordColoringRule
    {
        private Regex compiledRegex;

        public string Regex { get; set; }
        public string Text { get; set; }

        [DefaultValue(false)]
        public bool WholeWords { get; set; }

        [DefaultValue(false)]
        public bool IgnoreCase { get; set; }

        public FontStyle Style { get; set; }
        public FontWeight Weight { get; set; }

        /// <summary>
        /// When Regex is set, it wins over Text. Otherwise Text is escaped, and with WholeWords it
        /// is wrapped in word boundaries: for example, Text "a.b" becomes \ba\.b\b. The result is
        /// cached, so later changes to Regex, Text, WholeWords or IgnoreCase have no effect once it
        /// is read.
        /// </summary>
        public Regex CompiledRegex
        {
            get
            {
                if (compiledRegex == null)
                {
                    string regexTxt = Regex;
                    if (regexTxt == null && Text != null)
                    {
                        regexTxt = System.Text.RegularExpressions.Regex.Escape(Text);
                        if (WholeWords)
                        {
                            regexTxt = @"\b" + regexTxt + @"\b";
                        }
                    }

                    // RegexOptions.Compiled is always set, and IgnoreCase is added only on
                    // request.
                    RegexOptions options = RegexOptions.Compiled;
                    if (IgnoreCase)
                    {
                        options |= RegexOptions.IgnoreCase;
                    }

                    compiledRegex = new Regex(regexTxt, options);
                }

                return compiledRegex;
            }
        }

        /// <summary>
        /// "Empty" is the default for both colors, matching what the parameterless constructor
        /// assigns.
        /// </summary>
        [DefaultValue("Empty")]
        public string FontColor { get; set; }

        [DefaultValue("Empty")]
        public string BackgroundColor { get; set; }

        public WpfRichTextBoxWordColoringRule()
        {
            FontColor = "Empty";
            BackgroundColor = "Empty";
        }

        /// <summary>
        /// This overload sets Style and Weight to Normal, while the parameterless constructor
        /// leaves them at their default values.
        /// </summary>
        public WpfRichTextBoxWordColoringRule(string text, string fontColor, string backgroundColor)
        {
            Text = text;
            FontColor = fontColor;
            BackgroundColor = backgroundColor;
            Style = FontStyles.Normal;
            Weight = FontWeights.Normal;
        }

        public WpfRichTextBoxWordColoringRule(string text, string textColor, string backgroundColor, FontStyle fontStyle, FontWeight fontWeight)
        {
            Text = text;
            FontColor = textColor;
            BackgroundColor = backgroundColor;
            Style = fontStyle;
            Weight = fontWeight;
        }
    }
}
