/*
 * Runs the import converters end to end on fixture files. Each test builds a converter and lists
 * the items of its input. It converts them into an interchange XML document at a temporary path,
 * reads that XML back with LINQ to XML, and checks its Source, Folder, Node, Coding and Link
 * elements along with the files those sources link to. The export and package tests read from
 * data/020 beside the test binaries, while the fetched-note test builds its note and attachment
 * files in temporary files. Every converting test ends by calling Cleanup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UglyToad.PdfPig;
using Xunit;
using ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.DTO;
using ZENMEREX.Tools.ImportConverters;

namespace Tests
{
    // 020: the import converters on the export, fetched note and package in data/020 (run under xvfb-run).
    public class ImportConvertersTests
    {
        /// <summary>
        /// Resolved from the test assembly's base directory, so the fixtures are found whatever
        /// working directory the runner starts in.
        /// </summary>
        static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "020");
        /// <summary>
        /// Every element lookup in the output is qualified with this namespace, because an
        /// unqualified name such as "Source" would match no element of the converted document.
        /// </summary>
        static readonly XNamespace Nif = "http://zenmerex.com.au/NVivoInterchangeFileXMLSchema.xsd";

        /// <summary>
        /// Records every (current, total) pair in call order and never asks the converter to stop,
        /// so the export test can inspect the whole sequence afterwards.
        /// </summary>
        class Progress : IImportConverterProgressAndCancellation
        {
            public readonly List<Tuple<int, int>> Reports = new List<Tuple<int, int>>();
            public void ReportImportProgress(int aCurrentCount, int aTotalCount) => Reports.Add(Tuple.Create(aCurrentCount, aTotalCount));
            public bool IsCancellationRequested => false;
        }

        /// <summary>
        /// Maps only the tag-folder key to a fixed display name and hands any other key back
        /// unchanged, which is why the tests expect a folder named "Evernote Tags".
        /// </summary>
        static string Localized(string aKey) => aKey == "ImportConverters_Evernote_TagNodesFolderName" ? "Evernote Tags" : aKey;

        /// <summary>
        /// Top-level sources in document order; the tests index into this list, so their checks
        /// rely on the order in which the converter writes sources.
        /// </summary>
        static List<XElement> Sources(XDocument aNif) => aNif.Root.Elements(Nif + "Source").ToList();

        /// <summary>
        /// The explicit string conversion yields null when a source has no LinkedContent element,
        /// so a missing link fails later at the file read rather than here.
        /// </summary>
        static string Linked(XElement aSource) => (string)aSource.Element(Nif + "LinkedContent");

        [Fact]
        public void ParseMetadata_ListsTheNotesOfAnExport_AndRejectsAFileThatIsNotXml()
        {
            // A null progress sink is passed because this test only lists the notes and reads
            // their names and capture time.
            var notes = new EvernoteConverter(null).ParseMetadata(Path.Combine(Data, "Notes.enex"));

            Assert.Equal(new[] { "Clipped article", "Shopping" }, notes.Select(n => n.Name));
            Assert.Equal(new DateTime(2020, 1, 5, 10, 15, 0), notes[1].CaptureDatetime);
            // Input that does not parse as XML must surface as InvalidInputFileException rather
            // than as a raw parser exception.
            Assert.Throws<InvalidInputFileException>(() => new EvernoteConverter(null).ParseMetadata(Path.Combine(Data, "NotXml.enex")));
        }

        [Fact]
        public void Convert_Export_WritesSourcesFoldersAndNodes_PdfWithFooter_DocLinkedToItsImage()
        {
            var input = Path.Combine(Data, "Notes.enex");
            // GetTempFileName creates an empty file, and the converter's output is then loaded
            // from that path.
            var output = Path.GetTempFileName();
            var progress = new Progress();
            var converter = new EvernoteConverter(progress);
            // The list from ParseMetadata chooses which notes are converted; the returned
            // collection must be empty for this input.
            var failed = converter.Convert(input, converter.ParseMetadata(input), output, true, Localized);

            Assert.Empty(failed);
            var nif = XDocument.Load(output);
            var sources = Sources(nif);
            // The checks below address sources by index: 0 is the PDF, 1 the image and 2 the text
            // document.
            Assert.Equal(new[] { "PDF", "Image", "Text" }, sources.Select(s => s.Attribute("contentType").Value));
            Assert.Equal(new[] { "Shopping", "Evernote Tags" }, nif.Root.Elements(Nif + "Folder").Select(f => (string)f.Element(Nif + "Name")));
            Assert.Equal("errands", (string)nif.Root.Element(Nif + "Node").Element(Nif + "Name"));
            Assert.Equal(2, nif.Root.Element(Nif + "Coding").Elements(Nif + "Code").Count());

            // the web clip: its text and the footer (source URL and date) in the saved PDF
            using (var pdf = PdfDocument.Open(Linked(sources[0])))
            {
                // Text from all pages is joined, so the checks pass whichever page a phrase lands
                // on.
                var text = string.Join(" ", pdf.GetPages().Select(p => p.Text));
                Assert.Contains("The river rises", text);
                Assert.Contains("http://news.example/rivers", text);
                // the footer is right-aligned, 20 units from the page's right edge
                var page = pdf.GetPage(1);
                // The last word on page 1 marks the footer's end; the band from 30 down to 10
                // units inside the right edge tolerates font metrics around the nominal 20.
                var footerEnd = page.GetWords().Last().BoundingBox.Right;
                Assert.InRange(footerEnd, page.Width - 30, page.Width - 10);
            }
            // the plain note: a document whose "[receipt]" anchor links to the image source
            var doc = File.ReadAllText(Linked(sources[2]));
            // The linked file is checked as raw RTF text, so the ampersand is looked for
            // literally.
            Assert.StartsWith(@"{\rtf1", doc);
            Assert.Contains("Buy bread & milk", doc);
            Assert.Contains("[receipt]", doc);
            var link = nif.Root.Element(Nif + "Links").Element(Nif + "Link");
            // D3 and D2 match the third and second sources above, so the link runs from the text
            // document to the image.
            Assert.Equal("D3", (string)link.Element(Nif + "Origin").Element(Nif + "Source"));
            Assert.Equal("D2", (string)link.Element(Nif + "Destination").Element(Nif + "Source"));
            // the to-do box became the embedded image
            var folder = Path.GetDirectoryName(Linked(sources[2]));
            Assert.Contains(Directory.GetFiles(folder, "*.html"), f => File.ReadAllText(f).Contains("<img src=\"en_todo_checked.png\"/>Buy bread"));

            // progress rises to the total and no further
            var total = progress.Reports[0].Item2;
            Assert.Equal(6, total);
            Assert.All(progress.Reports, r => Assert.InRange(r.Item1, 0, total));
            // The last report must equal the total, so the converter has to report completion and
            // not stop one step short.
            Assert.Equal(total, progress.Reports.Last().Item1);
            converter.Cleanup();
        }

        [Fact]
        public void Convert_FetchedNote_PutsItsSourcesInTheNotebookFolder()
        {
            var data = Path.GetTempFileName();
            // Copied to a temporary path because a Resource refers to its data by file path.
            File.Copy(Path.Combine(Data, "photo.png"), data, true);
            // a Word attachment that is really RTF: its shape group is filtered out, its line breaks stay
            var memo = Path.GetTempFileName();
            // The body holds a \shp group and a \par followed by a newline; the expected text
            // below keeps the \par and the line break but has no shape group.
            File.WriteAllText(memo, "{\\rtf1{\\shp{\\sp x}}\\par\nMemo}\n");
            var note = new Note(new Notebook { Title = "Field trip" }) { Title = "Site photo", Created = new DateTime(2020, 1, 5), Tags = new List<string> { "site" } };
            // Each en-media hash is computed from the very file its resource points to, so the
            // note body and the resources agree.
            note.RawEnmlContent = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><!DOCTYPE en-note SYSTEM \"http://xml.evernote.com/pub/enml2.dtd\">"
                + "<en-note><div>Photo of the site.</div><en-media type=\"image/png\" hash=\"" + ConverterUtil.GetHash(data) + "\"/>"
                + "<en-media type=\"application/msword\" hash=\"" + ConverterUtil.GetHash(memo) + "\"/></en-note>";
            note.Resources = new List<Resource> { new Resource { Data = data, MimeType = "image/png", ResourceAttribute = new ResourceAttribute { FileName = "photo.png" } },
                new Resource { Data = memo, MimeType = "application/msword", ResourceAttribute = new ResourceAttribute { FileName = "memo.doc" } } };
            var output = Path.GetTempFileName();

            // This converter takes fetched Note objects instead of an input path, so there is no
            // ParseMetadata step.
            var converter = new EvernoteApiConverter(null);
            Assert.Empty(converter.Convert(new List<Note> { note }, output, true, Localized));

            var nif = XDocument.Load(output);
            // Folders in document order: the notebook, then the note's title, then the tag folder.
            Assert.Equal(new[] { "Field trip", "Site photo", "Evernote Tags" }, nif.Root.Elements(Nif + "Folder").Select(f => (string)f.Element(Nif + "Name")));
            var sources = Sources(nif);
            // The image comes first, then the msword attachment as text, then the note body as
            // text.
            Assert.Equal(new[] { "Image", "Text", "Text" }, sources.Select(s => s.Attribute("contentType").Value));
            Assert.True(File.Exists(Linked(sources[0])));
            // The input lines end in \n, but the expected file uses Environment.NewLine, so the
            // converter writes line breaks with the platform's line ending.
            Assert.Equal("{\\rtf1\\par" + Environment.NewLine + "Memo}" + Environment.NewLine, File.ReadAllText(Linked(sources[1])));
            // The image's file name without its extension appears in the body as a bracketed
            // anchor, as [receipt] did in the export test.
            Assert.Contains("[photo]", File.ReadAllText(Linked(sources[2])));
            converter.Cleanup();
        }

        [Fact]
        public void Package_ListsItsPages_AndConvertsThemThroughIImportConverter()
        {
            var input = Path.Combine(Data, "Work.nvoz");
            // Declared as the interface, so ParseMetadata, Convert and Cleanup all go through
            // IImportConverter.
            IImportConverter converter = new OneNoteConverter(null);
            var pages = converter.ParseMetadata(input);

            // the manifest's third page has no file and is left out
            Assert.Equal(new[] { "Kick-off", "Review" }, pages.Select(p => p.Name));
            // ArchiveFilepath keeps its backslash separator, hence the verbatim string.
            Assert.Equal(@"F0\3f1c.nvcx", pages[0].ArchiveFilepath);
            Assert.True(pages[0].HasAttachments);

            var output = Path.GetTempFileName();
            Assert.Empty(converter.Convert(input, pages, output, true, Localized));
            var nif = XDocument.Load(output);
            Assert.Equal(new[] { "Work", "Plans", "Kick-off" }, nif.Root.Elements(Nif + "Folder").Select(f => (string)f.Element(Nif + "Name")));
            var sources = Sources(nif);
            Assert.Equal(new[] { "Kick-off", "Budget sheet", "Review" }, sources.Select(s => (string)s.Element(Nif + "Name")));
            // The F values match the second and third folders: both pages' sources lie in Plans,
            // and the attachment lies in Kick-off.
            Assert.Equal(new[] { "F2", "F3", "F2" }, sources.Select(s => (string)s.Element(Nif + "Folder")));
            Assert.Contains("Kick-off notes", File.ReadAllText(Linked(sources[0])));
            // The attachment's text is compared exactly, including its \n line ends.
            Assert.Equal("rent 100\nfood 50\n", File.ReadAllText(Linked(sources[1])));
            // the created date maps to the EndNote date field
            Assert.Contains(nif.Root.Element(Nif + "Classification").Elements(Nif + "Attribute"), a => a.Attribute("endnoteId").Value == "17");
            converter.Cleanup();
        }
    }
}
