/*
 * Drives the export add-in's controller, update provider, settings store and registration against
 * page fixtures loaded by ApplicationClass.Serve. Small local classes supply the pieces around
 * them: one answers the export dialog, one returns a configurable HTTP response, and one points
 * settings at a fresh temporary folder. Export ties these together. It serves the notebook, runs
 * the controller to write a .qdpx package and returns that package's path, which the zip check and
 * the import converter then consume. The update tests cover the service call, the stored offer
 * shown before the export dialog, and the dialog's buttons, which a pool thread clicks after
 * polling for the form. Registration tests create the parent registry keys first and then check
 * that they are written and removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using Hammock;
using Microsoft.Office.Interop.OneNote;
using Microsoft.Win32;
using Newtonsoft.Json;
using Xunit;
using ZENMEREX.OneNote.AddIn;
using ZENMEREX.OneNote.AddIn.Core;
using ZENMEREX.OneNote.AddIn.Core.DTO;
using ZENMEREX.OneNote.AddIn.OneNote;
using ZENMEREX.OneNote.AddIn.ViewModel;
using ZENMEREX.Tools.ImportConverters;

namespace Tests
{
    // 027: the export add-in on the stand-in application serving the notebook in data/027 (run under xvfb-run).
    public class OneNoteAddInTests
    {
        static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "027");
        /// <summary>
        /// Registration writes this class id under AppID and CLSID and as the add-in key's CLSID
        /// value.
        /// </summary>
        const string Id = "{188D4661-93A7-4F4C-B3DF-84C68F733EA6}";
        /// <summary>
        /// Created under LocalMachine by Register, and it must be gone entirely after Unregister.
        /// </summary>
        const string AddInKey = @"Software\Microsoft\Office\12.0\OneNote\AddIns\ZENMEREX.OneNote.AddIn.OneNoteAddInManagerV12";
        /// <summary>
        /// The service's JSON answer: its Description holds an escaped \n, which the update form
        /// shows as \r\n, and its URL has the http scheme; the ftp variant is made from it by text
        /// replacement.
        /// </summary>
        const string Update = "{\"ResponseId\":1000,\"Description\":\"Faster export.\\nNew icons.\",\"URL\":\"http://127.0.0.1/setup.exe\",\"VersionId\":\"12.1.0\"}";

        class TempFolder : ISettingsConfigurationService
        {
            /// <summary>
            /// Each instance creates its own randomly named folder on construction, so settings and
            /// packages from different tests do not share files.
            /// </summary>
            public string ApplicationSettingsPath { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        // A user's settings whose next update check is a week away.
        static SettingsStorageService Settings() =>
            new SettingsStorageService(new TempFolder()) { IsNextCheckForUpdateInit = true, NextCheckForUpdate = DateTime.UtcNow.AddDays(7) };

        // The export dialog: the user checks pages in its tree (the active page starts checked) and saves.
        class Dialog : IOneNoteExportDetailsProvider
        {
            /// <summary>
            /// Check is the id of the tree item to tick; PackageLocation stays null to make the
            /// dialog answer as cancelled.
            /// </summary>
            public string Check, PackageLocation;
            /// <summary>
            /// Set on every call, so a test can tell whether and when the export dialog was
            /// reached.
            /// </summary>
            public bool Shown;

            public OneNoteExportDetails GetExportDetails(OneNoteModel aModel, IntPtr aWindowHandle)
            {
                Shown = true;
                // Without a package location the dialog returns null, as a cancelled dialog would.
                if (PackageLocation == null)
                    return null;
                var viewModel = new OneNoteExportViewModel(aModel);
                // Single fails if the id is absent or appears twice in the flattened tree; ticking
                // it adds that page to the already checked active page.
                Flatten(viewModel.Children).Single(i => i.Id == Check).IsChecked = true;
                // SelectedPages is read after the tick, so it holds the active page plus the one
                // named by Check.
                return new OneNoteExportDetails { IncludeLinkedFiles = true, PackageLocation = PackageLocation, PagesToExport = viewModel.SelectedPages };
            }

            /// <summary>
            /// Depth-first, with each parent before its children, over the whole tree of view
            /// items.
            /// </summary>
            static IEnumerable<OneNoteViewItem> Flatten(IEnumerable<OneNoteViewItem> items) => items.SelectMany(i => new[] { i }.Concat(Flatten(i.Children)));
        }

        class Client : RestClient
        {
            public HttpStatusCode Status;
            public string Content, Path;

            /// <summary>
            /// Records the request path for the assertions and answers with whatever status and
            /// content the test set, without any network I/O.
            /// </summary>
            public override RestResponse Request(RestRequest aRequest)
            {
                Path = aRequest.Path;
                return new RestResponse { StatusCode = Status, Content = Content };
            }
        }

        class Factory : IRestClientFactory
        {
            public readonly Client Client = new Client();
            /// <summary>
            /// The same Client is returned on every call, so values set through Factory.Client
            /// reach whichever client the proxy asks for.
            /// </summary>
            public RestClient CreateClient() => Client;
        }

        /// <summary>
        /// Page fixtures contain %DATA%, which is replaced by the fixture folder plus a trailing
        /// separator, so the attachment paths in them point at real files.
        /// </summary>
        static void ServeNotebook() =>
            ApplicationClass.Serve(File.ReadAllText(Path.Combine(Data, "Hierarchy.xml")),
                new[] { "P1", "P2", "P3" }.Select(p => File.ReadAllText(Path.Combine(Data, p + ".xml")).Replace("%DATA%", Data + Path.DirectorySeparatorChar)));

        // Exports the active page (with its attachment) and its sub-page into a new package.
        static string Export()
        {
            ServeNotebook();
            // The package goes into its own temporary folder, and the controller must then store
            // that folder as the save location.
            string package = Path.Combine(new TempFolder().ApplicationSettingsPath, "Fieldwork.qdpx");
            var settings = Settings();
            // With Check {P2}, the sub-page is exported together with the active page {P1}, which
            // is the page the application object is opened on.
            new OneNoteDataController(new OneNoteExporter(), new Dialog { Check = "{P2}", PackageLocation = package }, null, settings, null)
                .Execute(new OneNoteApplicationV12(new ApplicationClass(), "{P1}"));
            Assert.Equal(Path.GetDirectoryName(package), settings.SaveLocation);
            return package;
        }

        static byte[] Read(ZipArchive aZip, string aPath)
        {
            // Zip entry names may use either separator, so both sides are normalised to forward
            // slashes; Single fails on a missing or duplicated entry.
            using (var stream = aZip.Entries.Single(e => e.FullName.Replace('\\', '/') == aPath.Replace('\\', '/')).Open())
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        static T WaitFor<T>(Func<T, bool> aMatch) where T : Form
        {
            // Polls up to 400 times at 50 ms intervals, about 20 seconds, before throwing.
            for (int i = 0; i < 400; i++, Thread.Sleep(50))
            {
                try
                {
                    // OpenForms can change while the UI thread opens or closes a form, and
                    // enumerating it then throws InvalidOperationException, so the poll simply
                    // tries again.
                    var form = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && aMatch(f));
                    if (form != null)
                        return form;
                }
                catch (InvalidOperationException)
                {
                }
            }
            throw new TimeoutException(typeof(T).Name + " did not open");
        }

        // Mono's dialog can drop a click that comes while it is still opening: click until it has closed.
        static void Click(Form aForm, string aButton)
        {
            // Stops as soon as the form is hidden or disposed, or after 400 tries 50 ms apart.
            for (int i = 0; i < 400 && aForm.Visible && !aForm.IsDisposed; i++, Thread.Sleep(50))
            {
                try
                {
                    // The click runs on the form's own thread through Invoke; a form that closed
                    // in between throws one of the caught exceptions, and the loop condition then
                    // ends the loop.
                    aForm.Invoke((Action)(() => ((Button)aForm.Controls[aButton]).PerformClick()));
                }
                catch (Exception e) when (e is ObjectDisposedException || e is InvalidOperationException)
                {
                }
            }
        }

        [Fact]
        public void Register_WritesTheAddInKeys_AndUnregisterRemovesThem()
        {
            // the parent keys a Windows machine has
            Registry.ClassesRoot.CreateSubKey("AppId").Close();
            Registry.ClassesRoot.CreateSubKey("CLSID").Close();
            Registry.LocalMachine.CreateSubKey(@"Software\Classes\AppID").Close();
            Registry.LocalMachine.CreateSubKey(@"Software\Classes\CLSID").Close();
            // These relative class keys are checked both under ClassesRoot and under
            // LocalMachine\Software\Classes.
            string[] classKeys = { @"AppID\" + Id, @"CLSID\" + Id };

            OneNoteAddInManagerV12.Register(typeof(OneNoteAddInManagerV12));

            using (var key = Registry.LocalMachine.OpenSubKey(AddInKey))
            {
                Assert.Equal("Export For NVivo", key.GetValue("Name"));
                Assert.Equal(Id, key.GetValue("CLSID"));
                Assert.Equal("Export QDA...", key.GetValue("ButtonText"));
                Assert.EndsWith(@"Resources\Icon.bmp", (string)key.GetValue("IconPath"));
                // CommandBar is stored as the integer 0, so it is compared with an int and not
                // with a string.
                Assert.Equal(0, key.GetValue("CommandBar"));
            }
            foreach (var root in new[] { Registry.ClassesRoot, Registry.LocalMachine.OpenSubKey(@"Software\Classes") })
            {
                Assert.Equal("", root.OpenSubKey(classKeys[0]).GetValue("DllSurrogate"));
                Assert.Equal(Id, root.OpenSubKey(classKeys[1]).GetValue("AppId"));
            }

            OneNoteAddInManagerV12.Unregister(typeof(OneNoteAddInManagerV12));

            // OpenSubKey returns null for a missing key, so these checks prove deletion.
            Assert.Null(Registry.LocalMachine.OpenSubKey(AddInKey));
            Assert.All(classKeys, k => Assert.Null(Registry.ClassesRoot.OpenSubKey(k)));
            Assert.All(classKeys, k => Assert.Null(Registry.LocalMachine.OpenSubKey(@"Software\Classes\" + k)));
        }

        [Fact]
        public void Execute_PackagesTheChosenPages_WithTheirPublishedPageNvcxAndAttachment()
        {
            // Export has already checked the save location, so this test starts from a finished
            // archive.
            using (var zip = ZipFile.OpenRead(Export()))
            {
                var manifest = XDocument.Load(new MemoryStream(Read(zip, "Manifest.xml")));
                XNamespace m = manifest.Root.Name.Namespace;
                var pages = manifest.Root.Elements(m + "Page").ToList();
                // The expected names are built with Path.Combine from three parts, so they use the
                // platform's separator as the manifest does.
                Assert.Equal(new[] { "Interview one", "Interview one - Follow-up" }.Select(p => Path.Combine("Fieldwork", "Interviews", p)), pages.Select(p => (string)p.Element(m + "Name")));
                Assert.Equal(new[] { "true", "false" }, pages.Select(p => (string)p.Attribute("hasAttachments")));
                // Every entry except the manifest lies under F0 or F1, taken from the first
                // segment of its name under either separator: three entries for the first page and
                // two for the second.
                Assert.Equal(new[] { "F0", "F0", "F0", "F1", "F1" }, zip.Entries.Where(e => e.FullName != "Manifest.xml").Select(e => e.FullName.Split('/', '\\')[0]).OrderBy(f => f));

                // the page's .nvcx (UTF-16) names its author, the published page and the attachment
                var nvcx = XDocument.Parse(Encoding.Unicode.GetString(Read(zip, (string)pages[0].Element(m + "Filename"))));
                XNamespace w = nvcx.Root.Name.Namespace;
                Assert.Equal("A. Researcher", nvcx.Descendants(w + "Key").Single(k => (string)k.Attribute("name") == "author").Value);
                // PrimaryDocument's text is an archive path, whose entry is read from the zip and
                // decoded as UTF-8.
                Assert.Contains("We talked about the garden.", Encoding.UTF8.GetString(Read(zip, (string)nvcx.Descendants(w + "PrimaryDocument").Single())));
                var attached = nvcx.Descendants(w + "AttachedResource").Single();
                Assert.Equal("Consent form.txt", (string)attached.Attribute("name"));
                // The packaged attachment must equal the fixture file byte for byte.
                Assert.Equal(File.ReadAllBytes(Path.Combine(Data, "Consent form.txt")), Read(zip, attached.Value));
            }
        }

        [Fact]
        public void Package_IsListedAndConvertedByTheImportConverter()
        {
            string package = Export();
            IImportConverter converter = new OneNoteConverter(null);
            // The package written by Export is read back through the import converter's interface,
            // joining the exporter to the importer.
            var pages = converter.ParseMetadata(package);
            Assert.Equal(2, pages.Count);
            Assert.True(pages[0].HasAttachments);

            string output = Path.GetTempFileName();
            // An identity localizer is enough because no folder names are checked here.
            Assert.Empty(converter.Convert(package, pages, output, true, k => k));
            var nif = XDocument.Load(output);
            XNamespace n = nif.Root.Name.Namespace;
            var sources = nif.Root.Elements(n + "Source").ToList();
            // Three sources: one for each page and one for the attachment, which comes directly
            // after the first page.
            Assert.Equal(3, sources.Count);
            Assert.Contains("We talked about the garden.", File.ReadAllText((string)sources[0].Element(n + "LinkedContent")));
            Assert.Equal("Consent form.txt", (string)sources[1].Element(n + "Name"));
            converter.Cleanup();
        }

        [Fact]
        public void UpdateCheck_StoresTheServicesAnswer_AndSetsTheNextCheckAWeekOn()
        {
            var factory = new Factory();
            factory.Client.Status = HttpStatusCode.OK;
            factory.Client.Content = Update;
            var settings = Settings();

            // The proxy is built on the factory, so its request goes to Factory.Client, which
            // records the path.
            new OneNoteUpdateDetailsProvider(null, settings, new NCaptureServiceProxy(factory)).BeginProductVersionUpdateCheck(false);

            // Authority is read from the client after the call, so the proxy must have set it on
            // the client it obtained.
            Assert.Equal("https://ncaptureservice.example/", factory.Client.Authority);
            // The path carries the add-in assembly's version, so the expected value is built from
            // that assembly at run time.
            Assert.Equal("/findproductupdateonplatform/NA/" + typeof(OneNoteUpdateDetailsProvider).Assembly.GetName().Version + "/en-US/7", factory.Client.Path);
            Assert.Equal("12.1.0", JsonConvert.DeserializeObject<UpdateResponse>(settings.CheckUpdateResponse).VersionId);
            // The window from 6.99 to 7 days leaves about 14 minutes of slack between the store
            // and this assertion.
            Assert.InRange(settings.NextCheckForUpdate, DateTime.UtcNow.AddDays(6.99), DateTime.UtcNow.AddDays(7));
        }

        [Fact]
        public void UpdateCheck_StoresNothing_ForAFailedRequestAnEmptyAnswerOrASkippedVersion()
        {
            var factory = new Factory();
            factory.Client.Status = HttpStatusCode.NotFound;
            var settings = Settings();
            // Kept so the first step can prove that a failed request leaves the next check
            // untouched.
            DateTime next = settings.NextCheckForUpdate;
            var provider = new OneNoteUpdateDetailsProvider(null, settings, new NCaptureServiceProxy(factory));

            // a failed request: the next check is not moved
            provider.BeginProductVersionUpdateCheck(false);
            Assert.Null(settings.CheckUpdateResponse);
            Assert.Equal(next, settings.NextCheckForUpdate);

            // an answer without content, and the version the user skipped, are no update
            factory.Client.Status = HttpStatusCode.OK;
            // Content is still null, so an OK status with no body stores no offer, yet it counts
            // as a completed check and moves the next date.
            provider.BeginProductVersionUpdateCheck(false);
            Assert.Null(settings.CheckUpdateResponse);
            Assert.NotEqual(next, settings.NextCheckForUpdate);
            factory.Client.Content = Update;
            // With the answer's own VersionId marked as skipped, even a complete answer is not
            // stored.
            settings.SkipUpdateVersion = "12.1.0";
            provider.BeginProductVersionUpdateCheck(false);
            Assert.Null(settings.CheckUpdateResponse);
        }

        [Fact]
        public async Task StoredUpdate_IsOfferedBeforeTheExportDialog_AndSkipRemembersTheVersion()
        {
            // Execute reads the served notebook even though this Dialog only returns null.
            ServeNotebook();
            var settings = Settings();
            settings.CheckUpdateResponse = Update;
            var dialog = new Dialog();
            string description = null;
            bool exportDialogFirst = true;
            // The user's actions run on a pool thread because Execute does not return until the
            // update form has been answered.
            var user = Task.Run(() =>
            {
                var form = WaitFor<VersionUpdateForm>(f => true);
                // Read when the update form appears; false here proves that the offer came before
                // the export dialog.
                exportDialogFirst = dialog.Shown;
                // Control text is read on the form's own thread through Invoke.
                description = (string)form.Invoke((Func<string>)(() => form.Controls["updateDescriptionTextBox"].Text));
                Click(form, "SkipThisUpdateButton");
            });

            new OneNoteDataController(null, dialog, null, settings, null).Execute(new OneNoteApplicationV12(new ApplicationClass(), "{P1}"));
            await user;

            Assert.False(exportDialogFirst);
            Assert.True(dialog.Shown);
            // The stored \n appears as \r\n in the text box.
            Assert.Equal("Faster export.\r\nNew icons.", description);
            Assert.Equal("12.1.0", settings.SkipUpdateVersion);
            // After a skip the stored offer becomes an empty string, not null.
            Assert.Equal("", settings.CheckUpdateResponse);
        }

        [Fact]
        public async Task UpdatePrompt_LaterClearsTheOffer_AndDownloadOfNoWebAddressKeepsIt()
        {
            var settings = Settings();
            settings.CheckUpdateResponse = Update;
            // No service proxy is given, because this provider only shows the stored offer.
            var provider = new OneNoteUpdateDetailsProvider(null, settings, null);
            var user = Task.Run(() => Click(WaitFor<VersionUpdateForm>(f => true), "laterButton"));
            // The method returns false after Later here, and again after a rejected download
            // below.
            Assert.False(provider.DisplayProductUpdateDialog(IntPtr.Zero));
            await user;
            // Later empties the offer but records no skipped version.
            Assert.Equal("", settings.CheckUpdateResponse);
            Assert.Null(settings.SkipUpdateVersion);

            // only a web address is opened: another gives a warning and the offer stays
            string ftp = Update.Replace("http:", "ftp:");
            // Only the scheme changes, so the answer stays valid JSON with an ftp URL.
            settings.CheckUpdateResponse = ftp;
            user = Task.Run(() =>
            {
                Click(WaitFor<VersionUpdateForm>(f => true), "downloadButton");
                // The warning is matched by its runtime type name while being typed only as a
                // Form.
                var warning = WaitFor<Form>(f => f.GetType().Name == "MessageBoxForm");
                // Closed on its own thread through Invoke, which lets DisplayProductUpdateDialog
                // return.
                warning.Invoke((Action)warning.Close);
            });
            Assert.False(provider.DisplayProductUpdateDialog(IntPtr.Zero));
            await user;
            // A rejected download leaves the stored offer exactly as it was.
            Assert.Equal(ftp, settings.CheckUpdateResponse);
        }

        [Fact]
        public void Settings_AreSavedAndLoadedUnderTheUsersApplicationData()
        {
            // The real configuration service is used, so the file lives in the user's application
            // data and this test restores whatever was there.
            var configuration = new SettingsConfigurationService();
            string file = Path.Combine(configuration.ApplicationSettingsPath, "settings.dat");
            Assert.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), file);
            // Null records that no settings file existed, and the finally block then deletes the
            // file again.
            byte[] before = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                var saved = new SettingsStorageService(configuration) { SaveLocation = "/tmp/packages", SkipUpdateVersion = "12.0.1", CheckUpdateResponse = Update, NextCheckForUpdate = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc) };
                saved.Save();
                var loaded = new SettingsStorageService(configuration);
                loaded.Load();
                // The five values are compared as one array so a failure shows every field; the
                // client identifier comes from the saved instance and must survive the round trip.
                Assert.Equal(new object[] { saved.ClientIdentifer, "/tmp/packages", "12.0.1", Update, saved.NextCheckForUpdate },
                             new object[] { loaded.ClientIdentifer, loaded.SaveLocation, loaded.SkipUpdateVersion, loaded.CheckUpdateResponse, loaded.NextCheckForUpdate });

                // a damaged file leaves the settings as they were
                File.WriteAllText(file, "not settings");
                // Loading unreadable content must neither throw nor reset the values already
                // loaded.
                loaded.Load();
                Assert.Equal("12.0.1", loaded.SkipUpdateVersion);
            }
            finally
            {
                if (before == null)
                    File.Delete(file);
                else
                    File.WriteAllBytes(file, before);
            }
        }
    }
}
