/*
 * Runs the exporter as a separate program on sample projects and checks the XML it writes. Each
 * test calls Export, which runs the program with a project file and an output path, loads the root
 * element, and then deletes the file. Assertions read child elements in the export namespace
 * through Text and compare statistics, documents, nodes, codings, links and exportError entries.
 * The tests also check exit codes, and one test sets TZ around the run.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    // 019: exports the small project in data/019 (DATABASE\DOCSYS, INDEXSYS, ...) to XML.
    public class N6ExporterTests
    {
        const string Exe = "ZENMEREX.Tools.N6Exporter";
        static readonly XNamespace Ns = "http://exporter.example/NV2_N6_ExportSchema";
        /// <summary>
        /// Data is resolved beside the test assembly, so the data/019 folder must be copied to the
        /// build output.
        /// </summary>
        static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "019");

        /// <summary>
        /// Returns the process exit code and the root of the written document. The finally block
        /// deletes outXml even when XDocument.Load throws, so a run that writes no file fails with
        /// an exception.
        /// </summary>
        static (int ExitCode, XElement Project) Export(string projectFile, string outXml)
        {
            try
            {
                var run = ProgramRunner.Run(Exe, projectFile, outXml);
                return (run.ExitCode, XDocument.Load(outXml).Root);
            }
            finally
            {
                File.Delete(outXml);
            }
        }

        /// <summary>
        /// Yields null when the child is missing, because casting a null XElement to string gives
        /// null; the description check relies on this.
        /// </summary>
        static string Text(XElement e, string name) => (string)e.Element(Ns + name);

        [Fact]
        public void ExportsDocumentsMemosNodesLinksAndStatistics()
        {
            var (exit, project) = Export(Path.Combine(Data, "Sample.nvp"), Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml"));
            Assert.Equal(0, exit);

            var stats = project.Element(Ns + "statistics");
            Assert.Equal(("4", "6", "2"), (Text(stats, "documents"), Text(stats, "nodes"), Text(stats, "links")));

            // ToDictionary throws on a repeated docID, so duplicate documents fail here.
            var docs = project.Elements(Ns + "document").ToDictionary(d => (string)d.Attribute("docID"));
            Assert.Equal("Interview", Text(docs["D1"], "title"));
            Assert.Null(docs["D1"].Element(Ns + "description")); // the "* No Description" marker
            Assert.Equal("Hello there.\nSecond paragraph.\n", Text(docs["D1"], "contents"));
            Assert.Equal("A&B", Text(docs["D2"], "title"));
            Assert.Equal(("true", "Call back later.\n"), ((string)docs["D3"].Attribute("isMemo"), Text(docs["D3"], "contents")));
            Assert.Equal(("true", "Opening words.\n"), ((string)docs["D4"].Attribute("isMemo"), Text(docs["D4"], "contents")));

            // Nodes are keyed by title, so titles must be unique in the sample.
            var nodes = project.Elements(Ns + "node").ToDictionary(n => Text(n, "title"));
            Assert.Equal("N1", Text(nodes["Greeting"], "parent"));
            Assert.Equal("Free", (string)nodes["Q&A"].Attribute("type"));
            // Joins the values of each code element's children with slashes, so children D1, 0 and
            // 13 become "D1/0/13".
            string Code(string node) => string.Join("/", nodes[node].Descendants(Ns + "code").Elements().Select(e => e.Value));
            Assert.Equal("D1/0/13", Code("Greeting"));
            Assert.Equal("D1/13/18", Code("Q&A")); // "A&B" has no content, so its coding is reported below

            // Each link becomes its child values joined by ">", so both the order of a link's
            // children and the order of the links matter.
            var links = project.Elements(Ns + "link").Select(l => string.Join(">", l.Elements().Select(e => e.Value)));
            Assert.Equal(new[] { "D1>D3", "N2>D4" }, links);

            // item1/item2 are escaped once: A&B, not A&amp;B
            var errors = project.Elements(Ns + "exportError").Select(e => string.Join("|", e.Elements().Select(x => x.Value)));
            // The sequence comparison fixes the number and order of the error entries as well as
            // their text.
            Assert.Equal(new[]
            {
                "6|A&B|The content of Document 'A&B' could not be read",
                "9|A&B|Q&A|Unknown Document 'A&B' coding node 'Q&A' ignored",
            }, errors);
        }

        [Fact]
        public void ReportsErrorsInTheOutputOrByExitCode()
        {
            var (exit, project) = Export(Path.Combine(Data, "Missing.nvp"), Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml"));
            // A missing input still exits with 0; the failure shows up only as an exportError with
            // code 1.
            Assert.Equal((0, "1"), (exit, Text(project.Element(Ns + "exportError"), "code")));

            // Names differing only in case abort the export; with a relative output path the
            // error document is still written.
            (exit, project) = Export(Path.Combine(Data, "Clash", "Clash.nvp"), "n6-" + Guid.NewGuid() + ".xml");
            // Export deletes the file using the same relative path it was given.
            var error = project.Element(Ns + "exportError");
            Assert.Equal((0, "5"), (exit, Text(error, "code")));
            Assert.Contains("'a&b'", Text(error, "message"));

            // With one argument there is no output file, so exit code 1 is the only signal.
            Assert.Equal(1, ProgramRunner.Run(Exe, "only-one-argument").ExitCode);
        }

        [Fact]
        public void DocumentDatesAreLispUniversalSecondsShownInLocalTime()
        {
            // 3700000000 seconds after 1900-01-01 UTC is 2017-04-01 01:46:40 UTC, in London's summer time.
            string zone = Environment.GetEnvironmentVariable("TZ");
            // Environment.SetEnvironmentVariable changes this process's environment, which
            // processes started later inherit by default.
            Environment.SetEnvironmentVariable("TZ", "Europe/London");
            try
            {
                var (exit, project) = Export(Path.Combine(Data, "Sample.nvp"), Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml"));
                var interview = project.Elements(Ns + "document").Single(d => (string)d.Attribute("docID") == "D1");
                // The expected time is local, one hour ahead of the UTC instant under summer time.
                Assert.Equal((0, "2017-04-01T02:46:40"), (exit, Text(interview, "creationDate")));
            }
            finally
            {
                // Restoring a null value removes TZ, so later tests see the original zone.
                Environment.SetEnvironmentVariable("TZ", zone);
            }
        }
    }
}
