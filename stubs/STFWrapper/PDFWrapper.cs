// Stand-in for the native, Windows-only STFWrapper PDF library that 008/PdfWrapperCs wraps.
// The PDF engine calls report through IsError/GetLogs that no PDF engine is present.
// GetRegexMask does the real work: it derives an input mask from a regular expression,
// '9' for a digit, 'A' for a letter, '*' for any other character class and the literal
// characters themselves, each repeated as the regex's counts say.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace STFWrapper
{
    public unsafe class PDFWrapper : IDisposable
    {
        private const string NoEngine = "No PDF engine is present on this machine.";
        private readonly StringBuilder logs = new StringBuilder();
        private IntPtr lastValue = IntPtr.Zero;

        public bool DuplicatePage(sbyte* file, int page) { return Fail(); }

        public bool ExportTemplate(sbyte* doc, sbyte* xml, sbyte* rb, sbyte* output, bool ignoreBarcodes, bool ignoreNonEditable, bool ignoreCalcs) { return Fail(); }

        public bool Export(sbyte* pdf, sbyte* xml, sbyte* rb, sbyte* output, sbyte* watermark, bool overlay, bool dropout, bool embedfont) { return Fail(); }

        public bool SetCatalogValue(sbyte* pdf, sbyte* key, sbyte* value) { return Fail(); }

        public bool SetInformationValue(sbyte* pdf, sbyte* key, sbyte* value) { return Fail(); }

        public sbyte* GetCatalogValue(sbyte* pdf, sbyte* key, int* length) { Fail(); *length = 0; return null; }

        public sbyte* GetInformationValue(sbyte* pdf, sbyte* key, int* length) { Fail(); *length = 0; return null; }

        public sbyte* GetRegexMask(sbyte* regex, int* length)
        {
            logs.Clear();
            string mask = Mask(new string(regex));
            Release();
            byte[] bytes = Encoding.ASCII.GetBytes(mask + "\0");
            lastValue = Marshal.AllocHGlobal(bytes.Length);
            Marshal.Copy(bytes, 0, lastValue, bytes.Length);
            *length = mask.Length;
            return (sbyte*)lastValue;
        }

        public bool IsError() { return logs.Length > 0; }

        public string GetLogs() { return logs.ToString(); }

        public void Dispose() { Release(); }

        private bool Fail()
        {
            logs.Clear();
            logs.Append(NoEngine).Append("\r\n");
            return false;
        }

        private void Release()
        {
            if (lastValue != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(lastValue);
                lastValue = IntPtr.Zero;
            }
        }

        private static string Mask(string regex)
        {
            int pos = 0;
            return Sequence(regex, ref pos);
        }

        // A sequence of atoms up to the end, a ')' or a '|'; of alternatives the first is taken.
        private static string Sequence(string rx, ref int pos)
        {
            var sb = new StringBuilder();
            while (pos < rx.Length && rx[pos] != ')')
            {
                if (rx[pos] == '|')
                {
                    int depth = 0;
                    for (; pos < rx.Length; pos++)
                    {
                        if (rx[pos] == '\\') { pos++; continue; }
                        if (rx[pos] == '(') depth++;
                        if (rx[pos] == ')' && depth-- == 0) break;
                    }
                    break;
                }
                string atom = Atom(rx, ref pos);
                int count = Count(rx, ref pos);
                for (int i = 0; i < count; i++)
                {
                    sb.Append(atom);
                }
            }
            return sb.ToString();
        }

        private static string Atom(string rx, ref int pos)
        {
            char c = rx[pos++];
            switch (c)
            {
                case '^':
                case '$':
                    return string.Empty;
                case '.':
                    return "*";
                case '(':
                    if (pos + 1 < rx.Length && rx[pos] == '?' && rx[pos + 1] == ':') pos += 2;
                    string inner = Sequence(rx, ref pos);
                    if (pos < rx.Length) pos++;
                    return inner;
                case '[':
                    int end = pos;
                    while (end < rx.Length && rx[end] != ']') end += rx[end] == '\\' ? 2 : 1;
                    string set = rx.Substring(pos, Math.Min(end, rx.Length) - pos);
                    pos = Math.Min(end + 1, rx.Length);
                    if (set == "0-9" || set == "\\d") return "9";
                    if (!set.StartsWith("^") && (set.Replace("A-Z", "").Replace("a-z", "").Length == 0)) return "A";
                    return "*";
                case '\\':
                    if (pos >= rx.Length) return string.Empty;
                    char e = rx[pos++];
                    if (e == 'd') return "9";
                    if ("wWsSDb".IndexOf(e) >= 0) return e == 'b' ? string.Empty : "*";
                    return e.ToString();
                default:
                    return c.ToString();
            }
        }

        // The count after an atom: {n} and {n,m} give n, '+' gives one, '?' and '*' none.
        private static int Count(string rx, ref int pos)
        {
            if (pos >= rx.Length) return 1;
            char c = rx[pos];
            if (c == '+') { pos++; return 1; }
            if (c == '?' || c == '*') { pos++; return 0; }
            if (c == '{')
            {
                int close = rx.IndexOf('}', pos);
                if (close > pos)
                {
                    string[] parts = rx.Substring(pos + 1, close - pos - 1).Split(',');
                    if (int.TryParse(parts[0], out int n))
                    {
                        pos = close + 1;
                        return n;
                    }
                }
            }
            return 1;
        }
    }
}
