// Helper of the stand-ins for the HTML renderer (pdftron/HTML2PDF.cs) and the text control
// (TXTextControl/TextControl.cs): the text of an HTML page as it reads, one paragraph a line ('\n').
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace Stubs
{
    internal static class HtmlText
    {
        private static readonly Regex Blocks = new Regex(
            "^(p|div|h[1-6]|li|tr|table|ul|ol|blockquote|pre|hr|en-note|body|dt|dd)$");

        public static string FromFile(string aPath)
        {
            var document = new HtmlDocument();
            document.Load(aPath, true);
            var text = new StringBuilder();
            Append(document.DocumentNode, text);
            // one paragraph a line, no blank lines at either end
            var lines = Regex.Replace(text.ToString(), " *\n[ \n]*", "\n").Trim(' ', '\n');
            return lines;
        }

        private static void Append(HtmlNode aNode, StringBuilder aText)
        {
            switch (aNode.NodeType)
            {
                case HtmlNodeType.Text:
                    var value = HtmlEntity.DeEntitize(((HtmlTextNode)aNode).Text);
                    aText.Append(Regex.Replace(value, @"[ \t\r\n]+", " "));
                    return;
                case HtmlNodeType.Comment:
                    return;
            }
            var name = aNode.Name.ToLowerInvariant();
            if (name == "script" || name == "style" || name == "head")
            {
                return;
            }
            if (name == "br")
            {
                aText.Append('\n');
                return;
            }
            bool block = Blocks.IsMatch(name);
            if (block)
            {
                aText.Append('\n');
            }
            foreach (var child in aNode.ChildNodes)
            {
                Append(child, aText);
            }
            if (block)
            {
                aText.Append('\n');
            }
        }
    }
}
