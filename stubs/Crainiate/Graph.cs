// Stands in for the diagram component's layout graph (Crainiate.ERM4.Layouts.Graph), which can't be had:
// the model's shapes as vertices and its lines as edges (a QuikGraph graph, for the GraphShape layouts).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using QuikGraph;

namespace Crainiate.ERM4.Layouts
{
    public class Graph
    {
        internal readonly BidirectionalGraph<Node, Edge<Node>> Edges = new BidirectionalGraph<Node, Edge<Node>>();

        internal IEnumerable<Node> Nodes => Edges.Vertices;

        public void AddDiagram(Model model)
        {
            var byKey = new Dictionary<string, Node>();
            foreach (XElement shape in model.Shapes)
            {
                var node = new Node(shape);
                byKey.Add(node.Key, node);
                Edges.AddVertex(node);
            }
            foreach (XElement line in model.Lines)
                Edges.AddEdge(new Edge<Node>(byKey[(string)line.Attribute("start")], byKey[(string)line.Attribute("end")]));
        }

        // Moves the laid-out shapes to the diagram's origin and shrinks their spacing where they
        // would reach past the diagram size (the shapes keep their own size).
        public void ScaleToFit(SizeF size)
        {
            if (!Nodes.Any())
                return;
            double left = Nodes.Min(n => n.Left), top = Nodes.Min(n => n.Top);
            double scale = 1;
            foreach (Node node in Nodes)
            {
                node.Left -= left;
                node.Top -= top;
                if (node.Left + node.Width > size.Width)
                    scale = Math.Min(scale, (size.Width - node.Width) / node.Left);
                if (node.Top + node.Height > size.Height)
                    scale = Math.Min(scale, (size.Height - node.Height) / node.Top);
            }
            scale = Math.Max(scale, 0);
            foreach (Node node in Nodes)
            {
                node.Left *= scale;
                node.Top *= scale;
            }
        }

        // Writes the positions back to the model's shapes.
        public void Apply()
        {
            foreach (Node node in Nodes)
            {
                node.Shape.SetAttributeValue("x", ((float)node.Left).ToString(CultureInfo.InvariantCulture));
                node.Shape.SetAttributeValue("y", ((float)node.Top).ToString(CultureInfo.InvariantCulture));
            }
        }

        internal class Node
        {
            internal readonly XElement Shape;
            internal readonly string Key;
            internal readonly double Width, Height;
            internal double Left, Top;

            internal Node(XElement shape)
            {
                Shape = shape;
                Key = (string)shape.Attribute("key");
                Width = Model.Number(shape, "width");
                Height = Model.Number(shape, "height");
                Left = Model.Number(shape, "x");
                Top = Model.Number(shape, "y");
            }

            internal GraphShape.Size Size => new GraphShape.Size(Width, Height);

            // GraphShape's layouts place a vertex by its centre.
            internal void MoveCenterTo(GraphShape.Point center)
            {
                Left = center.X - Width / 2;
                Top = center.Y - Height / 2;
            }
        }
    }
}
