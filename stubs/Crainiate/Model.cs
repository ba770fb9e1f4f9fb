// Stands in for the diagram component's model (Crainiate.ERM4.Model), which can't be had.
// Its own file format is unknown: this model is a plain XML file of shapes and the lines between them:
//   <Model width="800" height="600">
//     <Shape key="A" x="10" y="10" width="60" height="40" />
//     <Line start="A" end="B" />
//   </Model>
// Other elements and attributes in the file are kept as they are on Save.
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml.Linq;

namespace Crainiate.ERM4
{
    public class Model
    {
        XDocument document;

        public void Open(string path)
        {
            document = XDocument.Load(path);
        }

        public void Save(string path)
        {
            document.Save(path);
        }

        public SizeF DiagramSize => new SizeF(Number(document.Root, "width"), Number(document.Root, "height"));

        internal IEnumerable<XElement> Shapes => document.Root.Elements("Shape");

        internal IEnumerable<XElement> Lines => document.Root.Elements("Line");

        internal static float Number(XElement element, string name) =>
            float.Parse((string)element.Attribute(name), CultureInfo.InvariantCulture);
    }
}
