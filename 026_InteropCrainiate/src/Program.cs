/*
 * Opens a model file, lays out its diagram with an algorithm chosen by a numeric code, and writes
 * the result back over the same file. Main checks that the file exists and maps the outcome to an
 * exit code. LayoutModel builds a layout graph from the model, configures and runs the chosen
 * layout, and copies positions back into the model only when the layout reports completion.
 */
using System;
using System.IO;
using Crainiate.ERM4;
using Crainiate.ERM4.Layouts;

/**
 * Program.cs
 * Runs an automatic layout on a model file.
 * 
 * Takes 3 parameters:
 * +    Input file
 * +    Layout Type
        - 1: circular
        - 2: force directed
        - 4: orthogonal
        - any other value: hierarchical
 * +    Element Distance
 * 
 * Returns a status code:
 *      STATUS_SUCCESS
        STATUS_FAIL_INPUTFILENOTFOUND
        STATUS_FAIL_UNKNOWN
 * 
 **/

namespace Interop.Crainiate
{
    public class Program
    {
        const int STATUS_SUCCESS = 0;
        const int STATUS_FAIL_INPUTFILENOTFOUND = 1;
        const int STATUS_FAIL_UNKNOWN = 99;

        /// <summary>
        /// Returns 0 when the file exists and nothing throws, even if the layout did not complete
        /// and the file was left unsaved. Returns 1 for a missing file and 99 for any exception
        /// raised inside the try block.
        /// </summary>
        static int Main(string[] args)
        {
            string inputFile = args[0];
            int layoutType = Convert.ToInt32(args[1]);
            int layoutDistance = Convert.ToInt32(args[2]);

            try
            {
                if (File.Exists(inputFile))
                {
                    Model aModel = new Model();
                    aModel.Open(inputFile);

                    // Run the model layout function.
                    if(LayoutModel(aModel, layoutType, layoutDistance))
                        aModel.Save(inputFile);
                }
                else
                {
                    return STATUS_FAIL_INPUTFILENOTFOUND;
                }
            }
            catch (Exception)
            {
                return STATUS_FAIL_UNKNOWN;
            }

            return STATUS_SUCCESS;
        }

        /// <summary>
        /// Returns true only when the layout status is Complete, and by then the new positions have
        /// already been applied to the model.
        /// </summary>
        static private bool LayoutModel(Model aModel, int layoutType, int layoutDistance)
        {
            // Create a layout graph.
            Graph aGraph = new Graph();
            // The layout runs on this graph rather than on the model, so the model stays unchanged
            // until Apply is called.
            aGraph.AddDiagram(aModel);

            // Layout the graph following an algorithm.
            Layout aLayout;
            // Only codes 1, 2 and 4 are matched, so 3, 0 or any other number selects the
            // hierarchical layout.
            switch (layoutType)
            {
                case 1:
                    // circular layout
                    aLayout = new CircularLayout();
                    ((CircularLayout)aLayout).ObjectDistance = layoutDistance;
                    ((CircularLayout)aLayout).LayerDistance = layoutDistance;
                    ((CircularLayout)aLayout).CircleDistance = layoutDistance;
                    aLayout.DoLayout(aGraph);
                    break;
                case 2:
                    // force directed layout
                    aLayout = new ForceDirectedLayout();
                    ((ForceDirectedLayout)aLayout).ConnectedComponentDistance = layoutDistance;
                    ((ForceDirectedLayout)aLayout).Tuning = TuningType.Normal;
                    ((ForceDirectedLayout)aLayout).Quality = 8;
                    aLayout.DoLayout(aGraph);
                    break;
                case 4:
                    // orthogonal layout
                    aLayout = new OrthogonalLayout();
                    ((OrthogonalLayout)aLayout).ConnectedComponentDistance = layoutDistance;
                    aLayout.DoLayout(aGraph);
                    break;
                default:
                    aLayout = new HierarchicalLayout();
                    ((HierarchicalLayout)aLayout).ConnectedComponentDistance = layoutDistance;
                    ((HierarchicalLayout)aLayout).LayerDistance = layoutDistance;
                    ((HierarchicalLayout)aLayout).ObjectDistance = layoutDistance;
                    aLayout.DoLayout(aGraph);
                    break;
            }

            // Fit back into the model, using crainiate libraries.        
            if (aLayout.Status == LayoutStatus.Complete)
            {
                // Scaling comes before Apply so that the positions written back fit within the
                // model's diagram size.
                aGraph.ScaleToFit(aModel.DiagramSize);
                aGraph.Apply();
                return true;
            }

            // Nothing is applied here, so Main skips saving and the file keeps its previous
            // layout.
            return false;
        }
    }
}
