/*
 * Registers the add-in class and prints the values registration left under its key.
 * ApplicationClass then serves a fixed hierarchy and three page documents, and the example creates
 * the add-in and calls OnClick with a page id. The ids {P1} to {P3} appear both in Hierarchy and
 * in the Page calls, so one id names the same page in both.
 */
using System;
using System.IO;
using Microsoft.Office.Interop.OneNote;
using Microsoft.Win32;
using ZENMEREX.OneNote.AddIn;

namespace Examples
{
    // 027: plays the note-taking application for its export add-in: registers the add-in (Mono's registry),
    // serves a notebook (two sections, three pages, one page with an attached file), creates the add-in
    // and clicks its button on the first page (optional argument: another page id).
    static class Example027
    {
        /// <summary>
        /// The add-in's registration key, read from the local machine hive right after Register has
        /// run.
        /// </summary>
        private const string ADDIN_KEY = @"Software\Microsoft\Office\12.0\OneNote\AddIns\ZENMEREX.OneNote.AddIn.OneNoteAddInManagerV12";

        public static int Run(string[] args)
        {
            OneNoteAddInManagerV12.Register(typeof(OneNoteAddInManagerV12));
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ADDIN_KEY))
            {
                Console.WriteLine("registered: {0} ({1}), button \"{2}\", icon {3}", key.GetValue("Name"), key.GetValue("CLSID"), key.GetValue("ButtonText"), key.GetValue("IconPath"));
            }

            // The attachment is written to the temp folder first, and its full path goes into the
            // pathSource of the first page's InsertedFile element.
            string attachment = Path.Combine(Path.GetTempPath(), "Consent form.txt");
            File.WriteAllText(attachment, "Signed consent of the first interviewee.");
            ApplicationClass.Serve(Hierarchy, new[]
            {
                Page("{P1}", "Interview one", "A. Researcher", "We talked about the garden.",
                     "<one:InsertedFile pathSource=\"" + attachment + "\" preferredName=\"Consent form.txt\" />"),
                Page("{P2}", "Follow-up", "A. Researcher", "Second visit, the garden again.", ""),
                Page("{P3}", "Site visit", "B. Observer", "Three plots, one shed.", "")
            });
            Console.WriteLine("serving notebook Fieldwork: Interviews (Interview one, Follow-up), Observations (Site visit)");

            // Any page id may be passed; only {P1} carries the attached file.
            string pageId = args.Length > 0 ? args[0] : "{P1}";
            var addIn = new OneNoteAddInManagerV12();
            Console.WriteLine("OnClick({0}) returned {1}", pageId, addIn.OnClick(pageId));
            return 0;
        }

        /// <summary>
        /// One notebook with two sections and three pages; Follow-up is marked as a subpage, and
        /// the notebook and both sections carry colour values.
        /// </summary>
        private const string Hierarchy =
            "<one:Notebooks xmlns:one=\"http://schemas.microsoft.com/office/onenote/2007/onenote\">" +
            "<one:Notebook name=\"Fieldwork\" nickname=\"Fieldwork\" ID=\"{NB1}\" color=\"#8AA8E4\">" +
            "<one:Section name=\"Interviews\" ID=\"{S1}\" color=\"#FFD869\">" +
            "<one:Page ID=\"{P1}\" name=\"Interview one\" dateTime=\"2024-03-01T09:00:00.000Z\" lastModifiedTime=\"2024-03-02T10:00:00.000Z\" />" +
            "<one:Page ID=\"{P2}\" name=\"Follow-up\" dateTime=\"2024-03-05T09:00:00.000Z\" lastModifiedTime=\"2024-03-05T11:00:00.000Z\" isSubPage=\"true\" />" +
            "</one:Section>" +
            "<one:Section name=\"Observations\" ID=\"{S2}\" color=\"#B7C997\">" +
            "<one:Page ID=\"{P3}\" name=\"Site visit\" dateTime=\"2024-03-08T14:00:00.000Z\" lastModifiedTime=\"2024-03-08T16:00:00.000Z\" />" +
            "</one:Section></one:Notebook></one:Notebooks>";

        /// <summary>
        /// Builds one page document: a title holding the author and the name, then an outline with
        /// one text element. aFile is appended inside the outline and is empty for pages without an
        /// attachment. Values are concatenated without XML escaping, so they must not contain
        /// quotes, angle brackets or ampersands.
        /// </summary>
        private static string Page(string anId, string aName, string anAuthor, string aText, string aFile)
        {
            return "<one:Page xmlns:one=\"http://schemas.microsoft.com/office/onenote/2007/onenote\" ID=\"" + anId + "\" name=\"" + aName + "\">" +
                   "<one:Title><one:OE author=\"" + anAuthor + "\"><one:T>" + aName + "</one:T></one:OE></one:Title>" +
                   "<one:Outline><one:OEChildren><one:OE><one:T>" + aText + "</one:T></one:OE></one:OEChildren>" + aFile + "</one:Outline></one:Page>";
        }
    }
}
