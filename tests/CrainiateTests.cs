/*
 * Runs Interop.Crainiate as a separate process through ProgramRunner and checks its exit code and
 * the model file it rewrites. The layout test works on a temporary copy of the model, so the data
 * file is left alone and the copy is deleted even when an assertion fails. The second test passes
 * a path that does not exist.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    // 026: lays out the diagram model in data/026 (600 x 400, six shapes of 80 x 40, five lines) and saves it over the input.
    public class CrainiateTests
    {
        const string Exe = "Interop.Crainiate";

        /// <summary>
        /// Parses with the invariant culture so a decimal point reads the same under any system
        /// locale; a missing attribute hands null to float.Parse, which throws.
        /// </summary>
        static float Number(XElement e, string name) => float.Parse((string)e.Attribute(name), CultureInfo.InvariantCulture);

        [Fact]
        public void HierarchicalLayoutRunsEachLineDownALayerWithinTheDiagram()
        {
            string model = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "026", "Model.xml"), model);
            try
            {
                Assert.Equal(0, ProgramRunner.Run(Exe, model, "3", "30").ExitCode);

                XElement saved = XDocument.Load(model).Root;
                var shapes = saved.Elements("Shape").ToDictionary(s => (string)s.Attribute("key"));
                foreach (XElement shape in shapes.Values)
                {
                    Assert.InRange(Number(shape, "x"), 0, 600 - 80);
                    Assert.InRange(Number(shape, "y"), 0, 400 - 40);
                }
                // Layers are a shape's height plus the distance apart; shapes in one layer the width plus the distance.
                foreach (XElement line in saved.Elements("Line"))
                    Assert.True(Number(shapes[(string)line.Attribute("end")], "y") - Number(shapes[(string)line.Attribute("start")], "y") >= 40 + 30);
                // Shapes with exactly equal y form one layer. Neighbours in x order must be at
                // least 110 apart, so x values 0 and 110 pass while 0 and 100 fail.
                foreach (var layer in shapes.Values.GroupBy(s => Number(s, "y")))
                {
                    var xs = layer.Select(s => Number(s, "x")).OrderBy(x => x).ToList();
                    for (int i = 1; i < xs.Count; i++)
                        Assert.True(xs[i] - xs[i - 1] >= 80 + 30);
                }
            }
            finally
            {
                File.Delete(model);
            }
        }

        [Fact]
        public void AMissingModelFileExitsWithOne()
        {
            Assert.Equal(1, ProgramRunner.Run(Exe, Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml"), "1", "30").ExitCode);
        }
    }
}
