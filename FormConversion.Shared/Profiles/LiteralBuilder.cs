using System.Text;

namespace FormConversion.Shared.Profiles
{
    /// <summary>
    /// Collects generated profile source and places each value inside a single-quoted literal.
    /// Ruby single-quoted strings need only backslash and quote escaped; TypeScript and JavaScript
    /// also need line breaks escaped.
    /// </summary>
    internal sealed class LiteralBuilder
    {
        private readonly StringBuilder _sb = new StringBuilder();
        private readonly bool _rubyQuoting;

        public LiteralBuilder(bool rubyQuoting) { _rubyQuoting = rubyQuoting; }

        public void AppendLine(string value) { _sb.AppendLine(value); }

        public void AppendFormat(string format, object value)
        {
            _sb.AppendFormat(format, Escape(value?.ToString(), _rubyQuoting));
        }

        /// <summary>
        /// The text of value, null as empty, ready to stand between single quotes.
        /// </summary>
        public static string Escape(string value, bool rubyQuoting)
        {
            string text = (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            if (!rubyQuoting)
                text = text.Replace("\r", "\\r").Replace("\n", "\\n").Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
            return text;
        }

        public override string ToString() { return _sb.ToString(); }
    }
}
