// Stand-in for the text-control component (TXTextControl.TextControl, a WinForms control). It holds
// the text of a loaded HTML page (one paragraph a line, '\n'), finds and selects in it, replaces the
// selection, and saves the text as an RTF document, which word processors open.
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace TXTextControl
{
    public enum StreamType
    {
        HTMLFormat,
        MSWord
    }

    public enum EditMode
    {
        Edit,
        ReadOnly
    }

    [Flags]
    public enum FindOptions
    {
        NoMessageBox = 1
    }

    public class TextControl : Control
    {
        private readonly StringBuilder myText = new StringBuilder();

        public TextControl()
        {
            Selection = new Selection(this);
        }

        public bool AllowUndo { get; set; }

        public EditMode EditMode { get; set; }

        public Selection Selection { get; }

        public override string Text
        {
            get { return myText.ToString(); }
            set { myText.Clear().Append(value); }
        }

        public void Load(string aPath, StreamType aType)
        {
            if (aType != StreamType.HTMLFormat)
            {
                throw new NotSupportedException(aType.ToString());
            }
            Text = Stubs.HtmlText.FromFile(aPath);
            Selection.Start = 0;
            Selection.Length = 0;
        }

        // The index of the first match at or after aStart, which is then selected; -1 when none.
        public int Find(string aText, int aStart, FindOptions anOptions)
        {
            int index = aStart > myText.Length ? -1 : Text.IndexOf(aText, aStart, StringComparison.CurrentCultureIgnoreCase);
            if (index != -1)
            {
                Select(index, aText.Length);
            }
            return index;
        }

        public void Select(int aStart, int aLength)
        {
            Selection.Start = aStart;
            Selection.Length = aLength;
        }

        internal void Replace(int aStart, int aLength, string aText)
        {
            myText.Remove(aStart, aLength).Insert(aStart, aText);
        }

        public void Save(string aPath, StreamType aType)
        {
            if (aType != StreamType.MSWord)
            {
                throw new NotSupportedException(aType.ToString());
            }
            var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Times New Roman;}}\f0\fs22 ");
            foreach (var c in Text)
            {
                if (c == '\n') rtf.Append("\\par\r\n");
                else if (c == '\\' || c == '{' || c == '}') rtf.Append('\\').Append(c);
                else if (c < 128) rtf.Append(c);
                else rtf.Append("\\u").Append((int)(short)c).Append('?');
            }
            rtf.Append('}');
            File.WriteAllText(aPath, rtf.ToString(), Encoding.ASCII);
        }
    }

    public class Selection
    {
        private readonly TextControl myControl;

        internal Selection(TextControl aControl)
        {
            myControl = aControl;
        }

        internal int Start { get; set; }
        internal int Length { get; set; }

        // Setting replaces the selected text; the selection then covers the new text.
        public string Text
        {
            get { return myControl.Text.Substring(Start, Length); }
            set
            {
                myControl.Replace(Start, Length, value);
                Length = value.Length;
            }
        }
    }
}
