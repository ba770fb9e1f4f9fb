/*
 * Runs one import converter and then reads the import file it wrote. A .enex path gets
 * EvernoteConverter and any other path gets OneNoteConverter; both parse the metadata first and
 * then convert it. With --fetched, the example instead builds a single Note in memory and hands it
 * to EvernoteApiConverter. Every path prints the names the converter returns, then lists each
 * Source element of the output with its id, content type and linked content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.DTO;
using ZENMEREX.Tools.ImportConverters;

namespace Examples
{
    // 020: an import converter run on a file: an ENEX export (.enex) or the add-in's package (.nvoz);
    // `020 --fetched <file>` converts a fetched note whose attachment is that file.
    // Lists what it reads, shows the progress, and prints where the import file went.
    static class Example020
    {
        /// <summary>
        /// Prints every progress report to the console and never requests cancellation.
        /// </summary>
        class Progress : IImportConverterProgressAndCancellation
        {
            public void ReportImportProgress(int aCurrentCount, int aTotalCount)
            {
                Console.WriteLine("progress {0}/{1}", aCurrentCount, aTotalCount);
            }

            public bool IsCancellationRequested => false;
        }

        public static int Run(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: Examples.exe 020 <export.enex | package.nvoz> [output.nvi] | --fetched <attachment>");
                return 1;
            }
            // Supplies the text for one key the converters ask for and returns every other key
            // unchanged.
            Func<string, string> localized = key => key == "ImportConverters_Evernote_TagNodesFolderName" ? "Evernote Tags" : key;
            // Without an output argument, the file goes to the temp folder and is named after the
            // last argument, so export.enex gives export.nvi.
            var output = args.Length > 1 ? Path.GetFullPath(args[1])
                : Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(args[args.Length - 1]) + ".nvi");
            List<SourceMetadata> result;
            if (args[0] == "--fetched")
            {
                var notebook = new Notebook { Title = "Field trip" };
                var note = new Note(notebook) { Title = "Site photo", Created = new DateTime(2020, 1, 5, 10, 15, 0), Tags = new List<string> { "site" } };
                // The attachment is copied to a temp file. The en-media element carries the hash
                // ConverterUtil computes for that copy, which is the same file given as the
                // resource's Data.
                var data = Path.GetTempFileName();
                File.Copy(args[1], data, true);
                string hash = ConverterUtil.GetHash(data);
                note.RawEnmlContent = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><!DOCTYPE en-note SYSTEM \"http://xml.evernote.com/pub/enml2.dtd\">"
                    + "<en-note><div>Photo of the site.</div><en-media type=\"image/png\" hash=\"" + hash + "\"/></en-note>";
                note.Resources = new List<Resource> { new Resource { Data = data, MimeType = "image/png", ResourceAttribute = new ResourceAttribute { FileName = Path.GetFileName(args[1]) } } };
                // The fetched case always writes fetched.nvi to the temp folder and replaces the
                // output chosen above.
                output = Path.Combine(Path.GetTempPath(), "fetched.nvi");
                result = new EvernoteApiConverter(new Progress()).Convert(new List<Note> { note }, output, true, localized);
            }
            else
            {
                // The extension check ignores case, so .ENEX also selects the ENEX converter.
                IImportConverter converter = Path.GetExtension(args[0]).Equals(".enex", StringComparison.OrdinalIgnoreCase)
                    ? (IImportConverter)new EvernoteConverter(new Progress())
                    : new OneNoteConverter(new Progress());
                var metadata = converter.ParseMetadata(args[0]);
                foreach (var item in metadata)
                {
                    Console.WriteLine("found: {0} (created {1:s})", item.Name, item.CaptureDatetime);
                }
                result = converter.Convert(args[0], metadata, output, true, localized);
            }
            foreach (var failed in result)
            {
                Console.WriteLine("failed or with warnings: {0}", failed.Name);
            }
            // Source elements are found in the root element's namespace. A Source without
            // LinkedContent casts to null and prints as embedded.
            var nif = XDocument.Load(output);
            foreach (var source in nif.Root.Elements(nif.Root.Name.Namespace + "Source"))
            {
                Console.WriteLine("source {0} {1}: {2}", source.Attribute("sourceId").Value, source.Attribute("contentType").Value,
                    (string)source.Element(nif.Root.Name.Namespace + "LinkedContent") ?? "(embedded)");
            }
            Console.WriteLine("import file: {0}", output);
            return 0;
        }
    }
}
