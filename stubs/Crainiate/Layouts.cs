// Stands in for the diagram component's layouts (Crainiate.ERM4.Layouts), which can't be had.
// Circular, force-directed and hierarchical hand on to the GraphShape package; orthogonal is a plain grid placement.
using System;
using System.Collections.Generic;
using System.Linq;
using GraphShape.Algorithms.Layout;
using QuikGraph;
using QuikGraph.Algorithms;
using Node = Crainiate.ERM4.Layouts.Graph.Node;

namespace Crainiate.ERM4.Layouts
{
    public enum LayoutStatus { None, Complete }

    // Force-directed tuning: normal is GraphShape's own cooling.
    public enum TuningType { Normal }

    public abstract class Layout
    {
        public LayoutStatus Status { get; private set; }

        public void DoLayout(Graph graph)
        {
            Status = Arrange(graph) ? LayoutStatus.Complete : LayoutStatus.None;
        }

        // Places every node; false when the layout did not finish.
        protected abstract bool Arrange(Graph graph);

        private protected static bool Place<TAlgorithm>(Graph graph, TAlgorithm algorithm)
            where TAlgorithm : ILayoutAlgorithm<Node, Edge<Node>, BidirectionalGraph<Node, Edge<Node>>>
        {
            algorithm.Compute();
            if (algorithm.State != ComputationState.Finished)
                return false;
            foreach (Node node in graph.Nodes)
                node.MoveCenterTo(algorithm.VerticesPositions[node]);
            return true;
        }

        // Each shape's size grown by a spacing, so that the layout keeps that gap between shapes.
        private protected static Dictionary<Node, GraphShape.Size> Sizes(Graph graph, double spacing) =>
            graph.Nodes.ToDictionary(n => n, n => new GraphShape.Size(n.Width + spacing, n.Height + spacing));
    }

    // The shapes on one circle, ObjectDistance apart. There is one circle: no layers or circles to space.
    public class CircularLayout : Layout
    {
        public int ObjectDistance { get; set; }
        public int LayerDistance { get; set; }
        public int CircleDistance { get; set; }

        protected override bool Arrange(Graph graph) =>
            Place(graph, new CircularLayoutAlgorithm<Node, Edge<Node>, BidirectionalGraph<Node, Edge<Node>>>(
                graph.Edges, Sizes(graph, ObjectDistance), new CircularLayoutParameters()));
    }

    // Fruchterman-Reingold: linked shapes about ConnectedComponentDistance apart; Quality sets the iterations.
    public class ForceDirectedLayout : Layout
    {
        public int ConnectedComponentDistance { get; set; }
        public TuningType Tuning { get; set; }
        public int Quality { get; set; }

        protected override bool Arrange(Graph graph)
        {
            double largest = graph.Nodes.Select(n => Math.Max(n.Width, n.Height)).DefaultIfEmpty(0).Max();
            var parameters = new FreeFRLayoutParameters
            {
                IdealEdgeLength = largest + ConnectedComponentDistance,
                MaxIterations = Quality * 25,
            };
            // Start spread at random over a square. GraphShape holds positions at 0 or more, which can press shapes
            // onto one point (and end in NaN): the square lies far enough from 0 that no shape gets back there
            // (a shape moves at most 20 times the starting temperature, which is the square's side).
            var random = new Random();
            double side = parameters.IdealEdgeLength * Math.Sqrt(graph.Nodes.Count());
            var start = graph.Nodes.ToDictionary(n => n, n => new GraphShape.Point((20 + random.NextDouble()) * side, (20 + random.NextDouble()) * side));
            return Place(graph, new FRLayoutAlgorithm<Node, Edge<Node>, BidirectionalGraph<Node, Edge<Node>>>(graph.Edges, start, parameters));
        }
    }

    // A grid, row by row in the model's order, cells ConnectedComponentDistance apart.
    public class OrthogonalLayout : Layout
    {
        public int ConnectedComponentDistance { get; set; }

        protected override bool Arrange(Graph graph)
        {
            List<Node> nodes = graph.Nodes.ToList();
            int columns = (int)Math.Ceiling(Math.Sqrt(nodes.Count));
            double cellWidth = nodes.Select(n => n.Width).DefaultIfEmpty(0).Max() + ConnectedComponentDistance;
            double cellHeight = nodes.Select(n => n.Height).DefaultIfEmpty(0).Max() + ConnectedComponentDistance;
            for (int i = 0; i < nodes.Count; i++)
            {
                nodes[i].Left = i % columns * cellWidth;
                nodes[i].Top = i / columns * cellHeight;
            }
            return true;
        }
    }

    // Sugiyama: lines run from layer to layer, LayerDistance apart; shapes in a layer ObjectDistance apart.
    public class HierarchicalLayout : Layout
    {
        public int ConnectedComponentDistance { get; set; }
        public int LayerDistance { get; set; }
        public int ObjectDistance { get; set; }

        protected override bool Arrange(Graph graph)
        {
            var parameters = new SugiyamaLayoutParameters { LayerGap = LayerDistance, SliceGap = ObjectDistance };
            return Place(graph, new SugiyamaLayoutAlgorithm<Node, Edge<Node>, BidirectionalGraph<Node, Edge<Node>>>(
                graph.Edges, Sizes(graph, 0), parameters));
        }
    }
}
