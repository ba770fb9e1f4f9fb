/*
 * Tests the PDF quad tool. MakePdf draws a two-page PDF with PdfPig and records where each word's
 * letters landed. Pdf wraps the bytes in the tool's PdfDocument and sets its id by reflection, and
 * Quads runs PdfFixer.RangesToQuads followed by its non-public Cleanup. Ranges turns substrings of
 * the extracted plain text into keyed character ranges, and AssertQuad compares a quad's corners
 * with the recorded letters. Further tests run the executable for its exit codes, open a protected
 * PDF with a password decoded through the private XmlHandler, and capture the JSON that Program
 * writes to the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Xml.Linq;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;
using ZENMEREX.Tools.PdfQuadRetriever;

namespace Tests
{
    public class PdfQuadRetrieverTests
    {
        /// <summary>
        /// The executable that ProgramRunner starts.
        /// </summary>
        const string Exe = "ZENMEREX.Tools.PdfQuadRetriever";
        /// <summary>
        /// The tool's assembly, used to reach its internal types and private members through
        /// reflection.
        /// </summary>
        static readonly Assembly Tool = typeof(PdfFixer).Assembly;

        // Two pages; page 1 has a paragraph of four lines (the third ends in a hyphenated word) and a second paragraph.
        static readonly string[][] Lines =
        {
            new[] { "Alpha beta gamma delta", "epsilon zeta eta theta", "iota kappa lambda exam-", "ple omicron pi", "rho sigma tau" },
            new[] { "upsilon phi chi", "psi omega" },
        };
        /// <summary>
        /// Baseline y per line index, shared by both pages: the fifth line sits 38 units below the
        /// fourth instead of 14, which sets the second paragraph apart.
        /// </summary>
        static readonly double[] Baselines = { 350, 336, 322, 308, 270 };

        // Where the PDF was drawn: each word's letters (start and end on the baseline).
        readonly Dictionary<string, Letter[]> myWords = new Dictionary<string, Letter[]>();

        /// <summary>
        /// Each page is 300 by 400 with text at x 40 in 12-point Helvetica; myWords is filled as a
        /// side effect and keyed by word, so every word in Lines must be unique or a later one
        /// would overwrite it.
        /// </summary>
        byte[] MakePdf()
        {
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            foreach (var pageLines in Lines)
            {
                var page = builder.AddPage(300, 400);
                for (int i = 0; i < pageLines.Length; i++)
                {
                    var letters = page.AddText(pageLines[i], 12, new PdfPoint(40, Baselines[i]), font);
                    // at skips the word plus one space: in "Alpha beta", Alpha takes letters 0 to
                    // 4 and beta starts at 6, which relies on AddText returning one letter per
                    // character, spaces included.
                    int at = 0;
                    foreach (string word in pageLines[i].Split(' '))
                    {
                        myWords[word] = letters.Skip(at).Take(word.Length).ToArray();
                        at += word.Length + 1;
                    }
                }
            }
            return builder.Build();
        }

        static PdfDocument Pdf(byte[] content, Guid id)
        {
            var pdf = new PdfDocument { Content = content };
            // Id has no public setter, so reflection writes it; the password dictionary is keyed
            // by this id.
            typeof(PdfDocument).GetProperty("Id", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pdf, id);
            return pdf;
        }

        // PdfFixer as Main runs it for one PDF.
        static ReferenceQuads[] Quads(PdfDocument pdf, Dictionary<string, TextRange> ranges, Dictionary<string, string> passwords)
        {
            var fixer = new PdfFixer(pdf, passwords);
            try
            {
                // Cleanup runs whether RangesToQuads returns or throws.
                return fixer.RangesToQuads(ranges);
            }
            finally
            {
                typeof(PdfFixer).GetMethod("Cleanup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fixer, null);
            }
        }

        Letter First(string word) => myWords[word].First();
        Letter Last(string word) => myWords[word].Last();

        // A quad runs from the first letter's start to the last letter's end, around their baseline.
        static void AssertQuad(double[] quads, int index, Letter first, Letter last)
        {
            // Each quad is eight numbers, four x,y corners, so quad index 1 takes elements 8 to
            // 15.
            var q = quads.Skip(index * 8).Take(8).ToArray();
            // The x of the first and second corners must equal the letters' baseline ends to two
            // decimal places.
            Assert.Equal(first.StartBaseLine.X, q[0], 2);
            Assert.Equal(last.EndBaseLine.X, q[2], 2);
            // q[1] and q[5] are the y values of corners one and three and must lie on either side
            // of the baseline; on failure the message names the letter and the range.
            Assert.True(q[1] < first.StartBaseLine.Y && first.StartBaseLine.Y < q[5], $"{first.Value}: {q[1]}..{q[5]} around {first.StartBaseLine.Y}");
        }

        Dictionary<string, TextRange> Ranges(string text, params string[] pieces)
        {
            var ranges = new Dictionary<string, TextRange>();
            for (int i = 0; i < pieces.Length; i++)
            {
                // Keys are a fresh GUID plus _1, _2 and so on by position; each range starts at
                // the piece's first ordinal match, so a repeated piece would resolve to its first
                // occurrence.
                ranges.Add(Guid.NewGuid() + "_" + (i + 1), new TextRange(text.IndexOf(pieces[i], StringComparison.Ordinal), pieces[i].Length));
            }
            return ranges;
        }

        [Fact]
        public void TooFewArgumentsExit1AndAServerThatCannotBeReachedExits2WithTheLog()
        {
            // Two arguments make the tool exit with 1.
            Assert.Equal(1, ProgramRunner.Run(Exe, "SQLEXPRESS", "Project").ExitCode);

            var run = ProgramRunner.Run(Exe, "SQLEXPRESS", "Project", "false");
            Assert.Equal(2, run.ExitCode);
            // The log shows the pipe connection string built from the instance and database
            // arguments, followed by the caught exception.
            Assert.Contains(@"server=\\.\pipe\SQLEXPRESS\tsql\query;Database=Project;", run.Output);
            Assert.Contains("Exception occurred:", run.Output);
        }

        [Fact]
        public void RangesGetQuadsPerLineOnTheirPagesAcrossTheHyphenAndThePageBreak()
        {
            var pdf = Pdf(MakePdf(), Guid.NewGuid());
            // A first run with no ranges fills PlainText, which is read only after it.
            Quads(pdf, new Dictionary<string, TextRange>(), new Dictionary<string, string>());
            string text = pdf.PlainText;
            // Lines within a paragraph are joined with a space, a paragraph or page end adds a
            // space and \r\n, and the hyphen of exam- is kept.
            Assert.Equal("Alpha beta gamma delta epsilon zeta eta theta iota kappa lambda exam- ple omicron pi \r\n"
                + "rho sigma tau \r\nupsilon phi chi psi omega \r\n", text);

            // One range spans two lines of a paragraph, one crosses the hyphen, and one runs from
            // page 1's last paragraph onto page 2.
            var ranges = Ranges(text, "gamma delta epsilon zeta", "exam- ple", "tau \r\nupsilon");
            var quads = Quads(pdf, ranges, new Dictionary<string, string>());

            var twoLines = quads[0].Quads.Single();
            Assert.Equal(ReferenceQuads.ReferenceType.NodeReference, quads[0].TypeId);
            // Two line quads of eight numbers each give 16, all on page 1.
            Assert.Equal((1, 16), (twoLines.PageNumber, twoLines.LineQuads.Length));
            // FirstLineStartQuad covers only the range's first letter, and LastLineEndQuad only
            // its last.
            AssertQuad(twoLines.FirstLineStartQuad, 0, First("gamma"), First("gamma"));
            AssertQuad(twoLines.LineQuads, 0, First("gamma"), Last("delta"));
            AssertQuad(twoLines.LineQuads, 1, First("epsilon"), Last("zeta"));
            AssertQuad(twoLines.LastLineEndQuad, 0, Last("zeta"), Last("zeta"));

            var hyphenated = quads[1].Quads.Single();
            Assert.Equal((1, 16), (hyphenated.PageNumber, hyphenated.LineQuads.Length));
            AssertQuad(hyphenated.LineQuads, 0, First("exam-"), Last("exam-"));
            AssertQuad(hyphenated.LineQuads, 1, First("ple"), Last("ple"));

            var pages = quads[2].Quads;
            Assert.Equal(new[] { 1, 2 }, pages.Select(p => p.PageNumber));
            // The page break splits the range into one Quads entry per page, each holding a single
            // line quad.
            Assert.Equal(new[] { 8, 8 }, pages.Select(p => p.LineQuads.Length));
            AssertQuad(pages[0].FirstLineStartQuad, 0, First("tau"), First("tau"));
            AssertQuad(pages[0].LineQuads, 0, First("tau"), Last("tau"));
            AssertQuad(pages[1].LineQuads, 0, First("upsilon"), Last("upsilon"));
            AssertQuad(pages[1].LastLineEndQuad, 0, Last("upsilon"), Last("upsilon"));
        }

        [Fact]
        public void AProtectedPdfOpensWithThePasswordFromItsPropertiesAndFailsWithout()
        {
            var id = Guid.NewGuid();
            var properties = new XElement("Properties",
                new XElement("Property", new XAttribute("Key", "Author"), new XAttribute("Value", "x")),
                new XElement("Property", new XAttribute("Key", "PDFPassword"), new XAttribute("Value", StringEncoder.Encode("secret", 887))));
            var xmlHandler = Activator.CreateInstance(Tool.GetType("ZENMEREX.Tools.PdfQuadRetriever.XmlHandler"), true);
            // The decoder is private, so it is reached by reflection, with the whole Properties
            // element passed as a string.
            string password = (string)xmlHandler.GetType().GetMethod("GetDecodedEncodedPdfPassword", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(xmlHandler, new object[] { properties.ToString() });
            // Keyed by the lower-case string form of the PDF's Guid.
            var passwords = new Dictionary<string, string> { { id.ToString().ToLower(), password } };

            var content = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "029", "Protected.pdf"));
            var pdf = Pdf(content, id);
            // Offset 16 for 8 characters covers the word "password" on the first line of page 1.
            var quads = Quads(pdf, new Dictionary<string, TextRange> { { Guid.NewGuid() + "_2", new TextRange(16, 8) } }, passwords);
            Assert.Equal("Opened with its password \r\n", pdf.PlainText);
            Assert.Equal(1, quads.Single().Quads.Single().PageNumber);
            Assert.Equal(8, quads.Single().Quads.Single().LineQuads.Length);

            // Without the password, the PDF library's exception escapes Quads.
            Assert.Throws<pdftron.Common.PDFNetException>(() => Quads(Pdf(content, id), new Dictionary<string, TextRange>(), new Dictionary<string, string>()));
        }

        [Fact]
        public void TheJsonHasTheShapeItsConsumerReads()
        {
            var pdf = Pdf(MakePdf(), Guid.NewGuid());
            // Offset 11 for 11 characters is "gamma delta" on page 1.
            var ranges = new Dictionary<string, TextRange> { { Guid.NewGuid() + "_4", new TextRange(11, 11) } };
            var converted = new List<PdfReferences> { new PdfReferences(pdf.Id(), Quads(pdf, ranges, new Dictionary<string, string>())) };
            // A reference id with no _1 to _4 suffix fails its whole PDF, which Main records with its error.
            var failed = Guid.NewGuid();
            var error = Assert.Throws<ArgumentException>(() => Quads(Pdf(MakePdf(), failed),
                new Dictionary<string, TextRange> { { Guid.NewGuid() + "_5", new TextRange(0, 5) } }, new Dictionary<string, string>()));
            // The failed PDF is recorded with an empty quad array and the exception's message.
            converted.Add(new PdfReferences(failed, new ReferenceQuads[0]) { ErrorMessage = error.Message });

            var output = new StringWriter();
            var console = Console.Out;
            // Console output is redirected so the JSON can be captured, and the original writer is
            // restored even if the call throws.
            Console.SetOut(output);
            try
            {
                Tool.GetType("ZENMEREX.Tools.PdfQuadRetriever.Program").GetMethod("OutputConvertedToCommandLine", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { converted.ToArray() });
            }
            finally
            {
                Console.SetOut(console);
            }

            // Parsed loosely: objects become dictionaries and arrays become object arrays, with
            // the top level keyed by PDF id strings.
            var json = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(output.ToString());
            var pdfEntry = (object[])json[pdf.Id().ToString()];
            // Each entry is [references, error], and a PDF that converted has a null error.
            Assert.Null(pdfEntry[1]);
            var reference = (object[])((object[])pdfEntry[0]).Single();
            // Each reference is [type, id, pages, start, end]; the _4 suffix comes out as type 3,
            // and the id is the key's 36-character GUID without its suffix.
            Assert.Equal(3, reference[0]);
            Assert.Equal(ranges.Keys.Single().Substring(0, 36), reference[1]);
            // The end, 22, is the range's start of 11 plus its length of 11.
            Assert.Equal(new object[] { 11, 22 }, new[] { reference[3], reference[4] });
            var page = (object[])((object[])reference[2]).Single();
            // The page entry holds three arrays of eight numbers, followed by its page number.
            Assert.Equal(new[] { 8, 8, 8 }, page.Take(3).Select(q => ((object[])q).Length));
            Assert.Equal(1, page[3]);

            var failedEntry = (object[])json[failed.ToString()];
            Assert.Empty((object[])failedEntry[0]);
            Assert.Equal(error.Message, failedEntry[1]);
        }
    }

    static class PdfDocumentId
    {
        /// <summary>
        /// Reads the non-public Id property, the counterpart of the setter that Pdf uses.
        /// </summary>
        public static Guid Id(this PdfDocument pdf) =>
            (Guid)typeof(PdfDocument).GetProperty("Id", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pdf);
    }
}
