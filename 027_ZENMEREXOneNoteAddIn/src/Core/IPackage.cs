namespace ZENMEREX.OneNote.AddIn.Core
{
    /// <summary>
    /// A a package.
    /// </summary>
    public interface IPackage
    {
        /// <summary>
        /// Add a page to a package: <paramref name="aPageHierarchicalName"/>
        /// </summary>
        /// <param name="aPageHierarchicalName">The name of the page within the OneNote hierarchy: the name of the page, section/[section id]_sections.muml, section group/[section group id]_groups.muml, notebook/[notebook id]_notebooks.muml.</param>
        /// <param name="aFilepath">The physical file path of the page on the file system.</param>
        /// <param name="anUpdatedPageHierarchicalName">The updated page hierarchical name.</param>
        /// <param name="aPageArchiveFilePath">The page archive file path.</param>
        void AddPageFile(string aPageHierarchicalName, string aFilepath, out string anUpdatedPageHierarchicalName, out string aPageArchiveFilePath);

        /// <summary>
        /// Add a folder or child file to the folder structure, by default this will create a compressed file.
        /// </summary>
        /// <param name="aPageHierarchicalName">The hierarchical name of the page being added.</param>
        /// <param name="aPageUpdateDate">The date the page was last updated.</param>
        /// <param name="xml">The page xml.</param>
        void AddPage(string aPageHierarchicalName, System.DateTime aPageUpdateDate, string xml);

        /// <summary>
        /// Add a file to the package.
        /// </summary>
        /// <param name="aPageHierarchicalName">The page hierarchical name.</param>
        /// <param name="aFilepath">The file path of the attached file.</param>
        /// <returns>The path to the attached file in the package.</returns>
        string AddAttachedFile(string aPageHierarchicalName, string aFilepath);

        /// <summary>
        /// Save the package
        /// </summary>
        void Save();

        /// <summary>
        /// Delete the package from the file system: prior to clean-up.
        /// </summary>
        void DeleteFile();
    }
}
