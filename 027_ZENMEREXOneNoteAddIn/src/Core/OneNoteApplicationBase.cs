using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using log4net;
using ZENMEREX.OneNote.AddIn.OneNote;

namespace ZENMEREX.OneNote.AddIn.Core
{
    /// <summary>
    /// Base class for most OneNote implementations.
    /// </summary>
    public abstract class OneNoteApplicationBase : IOneNoteApplication, IPageExpander
    {
        #region constants
        /// <summary>
        /// The id attribute name;
        /// </summary>
        private const string ID_ATTRIBUTE = "ID";

        /// <summary>
        /// The name attribute name
        /// </summary>
        private const string NAME_ATTRIBUTE = "name";

        /// <summary>
        /// The display name attribute name - the 'nickname' attribute is actually the display name!
        /// </summary>
        private const string DISPLAY_NAME_ATTRIBUTE = "nickname";

        /// <summary>
        /// The last modified attribute name;
        /// </summary>
        private const string LAST_MODIFIED_ATTRIBUTE = "lastModifiedTime";

        /// <summary>
        /// The create attribute name;
        /// </summary>
        private const string CREATED_ATTRIBUTE = "dateTime";

        /// <summary>
        /// The notebook XML element;
        /// </summary>
        private const string NOTEBOOK_XML_ELEMENT = "Notebook";

        /// <summary>
        /// The open sections XML element;
        /// </summary>
        private const string OPEN_SECTIONS_XML_ELEMENT = "OpenSections";

        /// <summary>
        /// The unfiled notes XML element;
        /// </summary>
        private const string UNFILED_NOTES_XML_ELEMENT = "UnfiledNotes";

        /// <summary>
        /// The section group XML element;
        /// </summary>
        private const string SECTION_GROUP_XML_ELEMENT = "SectionGroup";

        /// <summary>
        /// The section XML element;
        /// </summary>
        private const string SECTION_XML_ELEMENT = "Section";

        /// <summary>
        /// The page XML element;
        /// </summary>
        private const string PAGE_XML_ELEMENT = "Page";

        /// <summary>
        /// The title element which is the title of the page;
        /// </summary>
        private const string TITLE_XML_ELEMENT = "Title";

        /// <summary>
        /// The OE element;
        /// </summary>
        private const string OE_XML_ELEMENT = "OE";

        /// <summary>
        /// The author attribute;
        /// </summary>
        private const string AUTHOR_ATTRIBUTE = "author";

        /// <summary>
        /// The inserted file element;
        /// </summary>
        private const string INSERTED_FILE_XML_ELEMENT = "InsertedFile";

        /// <summary>
        /// A name that can be used for displaying to the user;
        /// </summary>
        private const string PREFERRED_NAME_ATTRIBUTE = "preferredName";

        /// <summary>
        /// The path to the original source of the file (the path doesn't need to go to the inserted file).
        /// May be empty, in which case, the path source is unknown (e.g. file has been moved);
        /// </summary>
        private const string PATH_SOURCE_ATTRIBUTE = "pathSource";

        /// <summary>
        /// The path to the cached copy of the file in OneNote. If the parent object is
        /// an InsertedFile object, then pathCache gives the path to the file pointed to by the InsertedFile's pathSource attribute;
        /// </summary>
        private const string PATH_CACHE_ATTRIBUTE = "pathCache";

        /// <summary>
        /// The media file element;
        /// </summary>
        private const string MEDIA_FILE_XML_ELEMENT = "MediaFile";

        /// <summary>
        /// Color of the element;
        /// </summary>
        private const string COLOR_ATTRIBUTE = "color";

        /// <summary>
        /// Is controlled by OneNote to identify recycle bin
        /// This value always comes as true/false string instead of Boolean
        /// </summary>
        private const string IS_RECYCLE_BIN_ATTRIBUTE = "isRecycleBin";
        #endregion

        /// <summary>
        /// Keeps track of where pages were saved;
        /// </summary>
        private readonly Dictionary<Page, string> myPageLocations = new Dictionary<Page, string>();

        /// <summary>
        /// OneNote data model object for quick reuse;
        /// </summary>
        private OneNoteModel myOneNoteModel;

        /// <summary>
        /// Returns the xml which defines the current OneNote Hierarchy
        /// </summary>
        /// <returns></returns>        
        public abstract string GetOneNoteHierarchyXml();

        /// <summary>
        /// Returns the OneNote window hanlde;
        /// </summary>
        /// <returns></returns>
        public abstract UInt64 GetCurrentOneNoteWindowHandle();

        /// <summary>
        /// Publishes a OneNote page;
        /// </summary>
        /// <param name="aPageId">The page id;</param>
        /// <param name="aFilePath">The path to the published file;</param>
        public abstract void PublishPage(string aPageId, string aFilePath);

        /// <summary>
        /// Gets the page xml;
        /// </summary>
        /// <param name="aPageId">The page id;</param>
        /// <returns>The page xml string;</returns>
        public abstract string GetPageXml(string aPageId);

        /// <summary>
        /// Gets the OneNote file model;
        /// </summary>
        public OneNoteModel GetOneNoteModel()
        {
            // The model is built once on first call and reused afterwards, so hierarchy changes
            // made in OneNote after that are not reflected until a new instance is used.
            return myOneNoteModel ?? (myOneNoteModel = CreateOneNoteModel());
        }

        /// <summary>
        /// Stores the page contents and returns the location of the stored file;
        /// </summary>
        /// <remarks>
        /// The return value is used as the parameter of DeletePageContents if the page was
        /// saved successfully.
        /// If it fails nothing was saved so nothing needs to be deleted.
        /// </remarks>
        public string SavePageContents(Page aPage)
        {
            if (aPage == null)
            {
                throw new ArgumentNullException("aPage");
            }

            // Each call gets a fresh GUID-named file in the temp folder, so saving the same page
            // twice never overwrites an earlier export.
            string publishLocation =
                    Path.Combine(Path.GetTempPath(),
                                 Guid.NewGuid().ToString() + ".doc");
            PublishPage(aPage.ID, publishLocation);

            // PublishPage gives no result, so the file's presence is the only sign of success; on
            // failure an empty string is returned and nothing is recorded.
            if (File.Exists(publishLocation))
            {
                // Dictionary.Add throws if this page is already recorded, so DeletePageContents
                // must run before the same page is saved again.
                myPageLocations.Add(aPage, publishLocation);
                return publishLocation;
            }

            return String.Empty;
        }

        /// <summary>
        /// Releases references to the saved page contents;
        /// </summary>
        public void DeletePageContents(Page aPage)
        {
            string savedLocation;

            // A page that was never saved, or whose save failed, has no entry and is ignored here.
            if (myPageLocations.TryGetValue(aPage, out savedLocation))
            {
                // The entry is removed only after the delete succeeds; if File.Delete throws, the
                // entry stays and a later call can retry.
                File.Delete(savedLocation);
                myPageLocations.Remove(aPage);
            }
        }

        /// <summary>
        /// Gets the OneNote window handle;
        /// </summary>
        public UInt64 OneNoteWindowHandle
        {
            get { return GetCurrentOneNoteWindowHandle(); }
        }

        #region function dispatcher
        /// <summary>
        /// Expands a page to make the PageDetail object available within the given page;
        /// Does not return or throw any errors if the page expansion fails.
        /// </summary>
        /// <param name="aPage">A page to expand;</param>
        public void ExpandPage(Page aPage)
        {
            if (aPage == null)
            {
                throw new ArgumentNullException("aPage");
            }

            // Any failure to fetch the page XML leaves the page with a null detail instead of
            // propagating the exception to the caller.
            try
            {
                string pgXml = GetPageXml(aPage.ID);
                // ParseOneNotePageXml catches its own errors and returns null, so myDetail may be
                // null here even without an exception.
                aPage.myDetail = ParseOneNotePageXml(pgXml);
            }
            catch (Exception e)
            {
                this.Logger.Error("Exception occured getting page xml. An empty page details was returned", e);
                aPage.myDetail = null;
            }
        }
        #endregion

        /// <summary>
        /// Parse the xml from the value that OneNote returns from GetPageContent();
        /// Private because Page detail is accessed via ExpandPage;
        /// </summary>
        /// <param name="aPageXml">The page Xml content;</param>
        /// <returns>A PageDetail object or null if there were any errors whilst parsing xml;</returns>
        private PageDetail ParseOneNotePageXml(string aPageXml)
        {
            PageDetail result = null;
            try
            {
                XDocument pgDoc = XDocument.Parse(aPageXml);
                // Created before parsing the title so that, if the author lookup throws, the
                // caught exception still leaves this object set and it is returned without linked
                // files.
                result = new PageDetail();

                XNamespace onenoteNamespace = pgDoc.Root.Name.Namespace;
                // First() and the chained Element calls throw when the page has no Title or the
                // Title has no OE child; the catch below then keeps the partially filled result.
                XAttribute authorElt = pgDoc.Descendants(onenoteNamespace + TITLE_XML_ELEMENT).First()
                        .Element(onenoteNamespace + OE_XML_ELEMENT)
                        .Attribute(AUTHOR_ATTRIBUTE);
                if (authorElt != null)
                {
                    result.Author = authorElt.Value;
                }

                // iterate through all of the inserted files elements
                IEnumerable<LinkedFile> inserteds = from files in pgDoc.Descendants(onenoteNamespace + INSERTED_FILE_XML_ELEMENT)
                                                    select new LinkedFile { Name = files.Attribute(PREFERRED_NAME_ATTRIBUTE).Value, FileLocation = GetLinkedFileLocation(files) };
                // Inserted files are added before media files, so LinkedFiles is ordered by kind,
                // not by position on the page.
                result.LinkedFiles.AddRange(inserteds);

                // iterate through all of the media file elements
                IEnumerable<LinkedFile> medias = from files in pgDoc.Descendants(onenoteNamespace + MEDIA_FILE_XML_ELEMENT)
                                                 select new LinkedFile { Name = files.Attribute(PREFERRED_NAME_ATTRIBUTE).Value, FileLocation = GetLinkedFileLocation(files) };
                result.LinkedFiles.AddRange(medias);
            }
            catch (Exception e)
            {
                this.Logger.Error("Exception occured parsing page xml. An empty page details was returned", e);
            }

            return result;
        }

        /// <summary>
        /// Get the location of the linked file;
        /// </summary>
        /// <param name="files">The inserted file or media file;</param>
        /// <returns></returns>
        private static string GetLinkedFileLocation(XElement files)
        {
            string fileLocation = string.Empty;

            // The source path is preferred only when that file still exists on disk; otherwise the
            // cached copy is used.
            XAttribute srcPathAtt = files.Attribute(PATH_SOURCE_ATTRIBUTE);
            bool isFound = false;
            if (srcPathAtt != null)
            {
                fileLocation = srcPathAtt.Value;

                // ensure that the file can be found - this will also implicitly
                // check if the file exists;
                if (File.Exists(fileLocation))
                {
                    isFound = true;
                }
            }

            // If neither attribute is present, the source path value (possibly a missing file) or
            // an empty string is returned.
            if (!isFound)
            {
                XAttribute cachePathAtt = files.Attribute(PATH_CACHE_ATTRIBUTE);
                if (cachePathAtt != null)
                {
                    fileLocation = cachePathAtt.Value;
                }
            }

            return fileLocation;
        }

        /// <summary>
        /// Gets the open sections from an xml document object;
        /// </summary>
        /// <param name="aDocumentNamespace">The XNamespace in which the document resides;</param>
        /// <param name="aDocument">The XML document;</param>
        /// <returns>An enumerable collection of Section;</returns>
        private IEnumerable<Section> GetOpenSectionsFromXml(XNamespace aDocumentNamespace, XDocument aDocument)
        {
            XElement openSections = aDocument.Descendants(aDocumentNamespace + OPEN_SECTIONS_XML_ELEMENT).FirstOrDefault();
            if (openSections != null)
            {
                return GetSections(aDocumentNamespace, openSections);
            }

            return Enumerable.Empty<Section>();
        }

        /// <summary>
        /// Gets the one note notebooks from an xml document;
        /// </summary>
        /// <param name="aDocumentNamespace">The namespace of the source xml document;</param>
        /// <param name="aDocument">The source xml document;</param>
        /// <returns>An enumerable collection of notebooks;</returns>
        private IEnumerable<Notebook> GetOneNoteNotebooksFromXml(XNamespace aDocumentNamespace, XDocument aDocument)
        {
            // Deferred query: the caller copies it into a List, so notebooks are built once rather
            // than on each enumeration.
            IEnumerable<Notebook> result = from nb in aDocument.Descendants(aDocumentNamespace + NOTEBOOK_XML_ELEMENT)
                                           select new Notebook
                                           {
                                               // Missing ID, nickname or color attributes make
                                               // Value throw, which aborts building the whole
                                               // model.
                                               ID = nb.Attribute(ID_ATTRIBUTE).Value,
                                               Name = nb.Attribute(DISPLAY_NAME_ATTRIBUTE).Value,
                                               Color = nb.Attribute(COLOR_ATTRIBUTE).Value,
                                               Parent = null,
                                               Sections = GetSections(aDocumentNamespace, nb),
                                               SectionGroups = GetSectionGroups(aDocumentNamespace, nb)
                                           };
            return result;
        }

        /// <summary>
        /// Gets all of the section groups;
        /// </summary>
        /// <param name="aDocumentNamespace">The namespace of the source xml document;</param>
        /// <param name="aParentElement">The parent element;</param>
        /// <returns>A list of notebooks;</returns>
        private List<SectionGroup> GetSectionGroups(XNamespace aDocumentNamespace, XElement aParentElement)
        {
            // Recycle-bin groups are skipped; the attribute arrives as the text "true"/"false", so
            // it is compared as a string, and any value other than "false" excludes the group.
            return new List<SectionGroup>(from sg in aParentElement.Elements(aDocumentNamespace + SECTION_GROUP_XML_ELEMENT)
                                          where (sg.Attribute(IS_RECYCLE_BIN_ATTRIBUTE) == null || sg.Attribute(IS_RECYCLE_BIN_ATTRIBUTE).Value == "false")
                                          select new SectionGroup
                                          {
                                              ID = sg.Attribute(ID_ATTRIBUTE).Value,
                                              Name = sg.Attribute(NAME_ATTRIBUTE).Value,
                                              Sections = GetSections(aDocumentNamespace, sg),
                                              SectionGroups = GetSectionGroups(aDocumentNamespace, sg)
                                          });
        }

        /// <summary>
        /// Gets sections from a parent element within a OneNote Hierarchy Xml document;
        /// </summary>
        /// <param name="aDocumentNamespace">The document namespace for the xml document;</param>
        /// <param name="aParentElement">The parent element which may contain sections;</param>
        /// <returns>A list of sections;</returns>
        private List<Section> GetSections(XNamespace aDocumentNamespace, XElement aParentElement)
        {
            List<Section> result = new List<Section>(from se in aParentElement.Elements(aDocumentNamespace + SECTION_XML_ELEMENT)
                                                     select new Section
                                                     {
                                                         ID = se.Attribute(ID_ATTRIBUTE).Value,
                                                         Name = se.Attribute(NAME_ATTRIBUTE).Value,
                                                         Color = se.Attribute(COLOR_ATTRIBUTE).Value,
                                                         Pages = GetPages(aDocumentNamespace, se)
                                                     });

            return result;
        }

        /// <summary>
        /// Gets pages from a parent element within a OneNote Hierarchy Xml document;
        /// </summary>
        /// <param name="aDocumentNamespace">The document namespace for the xml document;</param>
        /// <param name="aParentElement">The parent element which may contain pages;</param>
        /// <returns>A list of sections;</returns>
        private List<Page> GetPages(XNamespace aDocumentNamespace, XElement aParentElement)
        {
            // Pages are kept in document order; SetupSubPages relies on that order to find
            // parents.
            List<Page> result = new List<Page>(from pg in aParentElement.Elements(aDocumentNamespace + PAGE_XML_ELEMENT)
                                               select new Page
                                               {
                                                   ID = pg.Attribute(ID_ATTRIBUTE).Value,
                                                   Name = pg.Attribute(NAME_ATTRIBUTE).Value,
                                                   LastModified = DateTime.Parse(pg.Attribute(LAST_MODIFIED_ATTRIBUTE).Value),
                                                   Created = DateTime.Parse(pg.Attribute(CREATED_ATTRIBUTE).Value),
                                                   Level = GetPageLevel(pg),
                                                   PageExpander = this
                                               });
            SetupSubPages(result);

            return result;
        }

        /// <summary>
        /// Sets up the sub pages;
        /// </summary>
        /// <param name="pages">The pages;</param>
        private static void SetupSubPages(List<Page> pages)
        {
            // Holds the most recent page seen at each level, so a page's parent is the nearest
            // earlier page at a lower level.
            var ancestors = new Dictionary<int, Page>();

            for (int i = 0; i < pages.Count; i++)
            {
                Page pg = pages[i];
                int pgLevel = pg.Level;

                if (ancestors.ContainsKey(pgLevel))
                    ancestors.Remove(pgLevel);
                ancestors.Add(pgLevel, pg);

                if (pgLevel > 1)
                {
                    // Searches downward from the level just above, so a level-3 page with no
                    // level-2 page before it attaches to the latest level-1 page. Example: levels
                    // 1,3 gives the level-3 page the level-1 page as parent.
                    for (int j = pgLevel - 1; j >= 1; j--)
                    {
                        if (ancestors.ContainsKey(j))
                        {
                            pg.ParentPage = ancestors[j];
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The page level evaluation differs depending on the version of OneNote that is used. Implementing classes must provide 
        /// the logic to determine the page level;
        /// </summary>
        /// <param name="pg">The page element that is used to extract the level from;</param>
        /// <returns>The evaluated page level;</returns>
        protected abstract int GetPageLevel(XElement pg);

        /// <summary>
        /// Implementing classes must provide the logger for this base class to log any messages.
        /// </summary>
        protected abstract ILog Logger
        {
            get;
        }

        /// <summary>
        /// Creates the one note model;
        /// </summary>
        /// <returns>The one note model;</returns>
        private OneNoteModel CreateOneNoteModel()
        {
            OneNoteModel result = new OneNoteModel();

            string oneNoteXml = GetOneNoteHierarchyXml();
            XDocument oneNoteDocument = XDocument.Parse(oneNoteXml);
            XNamespace oneNoteDocumentNamespace;

            // A document with no root leaves the model's collections unset; SetParent checks each
            // for null.
            if (oneNoteDocument.Root != null)
            {
                oneNoteDocumentNamespace = oneNoteDocument.Root.Name.Namespace;

                result.Notebooks = new List<Notebook>(GetOneNoteNotebooksFromXml(oneNoteDocumentNamespace, oneNoteDocument));
                result.OpenSections = new List<Section>(GetOpenSectionsFromXml(oneNoteDocumentNamespace, oneNoteDocument));
                result.UnfiledNotes = GetUnfiledNotes(oneNoteDocumentNamespace, oneNoteDocument);
            }

            // Parents must be set before looking up the active page so the returned model is fully
            // linked.
            SetParent(result);

            string currPageId = CurrentPageId;
            if (!String.IsNullOrEmpty(currPageId))
            {
                Page activePage = result.GetPageByID(currPageId);
                if (activePage != null)
                {
                    activePage.PageActive = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the unfield notes section;
        /// </summary>
        /// <param name="aDocumentNamespace">The namespace for the xml document;</param>
        /// <param name="aDocument">The xml document;</param>
        /// <returns>The unfield notes section - the OneNote name for a default section for unfiled notes;</returns>
        private Section GetUnfiledNotes(XNamespace aDocumentNamespace, XDocument aDocument)
        {
            XElement unfiledNotes = aDocument.Descendants(aDocumentNamespace + UNFILED_NOTES_XML_ELEMENT).FirstOrDefault();
            if (unfiledNotes != null)
            {
                // Only the first section under UnfiledNotes is used; any others are ignored.
                return GetSections(aDocumentNamespace, unfiledNotes).FirstOrDefault();
            }

            return null;
        }

        /// <summary>
        /// Sets the parents of all elements of the onenote model;
        /// </summary>
        /// <param name="aModel">The model to process;</param>
        private void SetParent(OneNoteModel aModel)
        {
            if (aModel.Notebooks != null)
            {
                foreach (Notebook nb in aModel.Notebooks)
                {
                    SetSectionGroupParent(nb);
                    SetSectionParent(nb);
                }
            }
            if (aModel.OpenSections != null)
            {
                foreach (Section sec in aModel.OpenSections)
                {
                    SetPageParent(sec);
                }
            }
            if (aModel.UnfiledNotes != null)
            {
                SetPageParent(aModel.UnfiledNotes);
            }
        }

        /// <summary>
        /// Sets the parents of the items contained within a notebook;
        /// </summary>
        /// <param name="aNotebookParent">The notebook parent;</param>
        private void SetSectionGroupParent(Notebook aNotebookParent)
        {
            // Recurses through nested groups, so every section and page below a notebook receives
            // its parent.
            foreach (var sg in aNotebookParent.SectionGroups)
            {
                sg.Parent = aNotebookParent;
                SetSectionGroupParent(sg);
                SetSectionParent(sg);
            }
        }

        /// <summary>
        /// Sets the parents of the items contained within a section group;
        /// </summary>
        /// <param name="aSectionGroupParent">The section group;</param>
        private void SetSectionGroupParent(SectionGroup aSectionGroupParent)
        {
            foreach (var sg in aSectionGroupParent.SectionGroups)
            {
                sg.Parent = aSectionGroupParent;
                SetSectionGroupParent(sg);
                SetSectionParent(sg);
            }
        }

        /// <summary>
        /// Sets the parent of the Section objects within a notebook
        /// </summary>
        /// <param name="aNotebookParent">The parent notebook;</param>
        private void SetSectionParent(Notebook aNotebookParent)
        {
            foreach (var sc in aNotebookParent.Sections)
            {
                sc.Parent = aNotebookParent;
                SetPageParent(sc);
            }
        }

        /// <summary>
        /// Sets the parent section group to the all the sections contained within it;
        /// </summary>
        /// <param name="aSectionGroupParent">The parent;</param>
        private void SetSectionParent(SectionGroup aSectionGroupParent)
        {
            foreach (Section se in aSectionGroupParent.Sections)
            {
                se.Parent = aSectionGroupParent;
                SetPageParent(se);
            }
        }

        /// <summary>
        /// Sets the pages parent for all pages within the section;
        /// </summary>
        /// <param name="aSectionParent">The parent section;</param>
        private void SetPageParent(Section aSectionParent)
        {
            foreach (Page page in aSectionParent.Pages)
            {
                page.Parent = aSectionParent;
            }
        }

        /// <summary>
        /// Gets the current CurrentPageID value;
        /// </summary>
        /// <returns>The current page id or a empty string;</returns>
        public abstract string CurrentPageId { get; }
    }
}
