using System;
using System.Collections.Generic;
using ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.DTO;

namespace ZENMEREX.Tools.ImportConverters
{
    /// <summary>
    /// Converts xml data exported from Evernote into NVivo's import xml format and validates the input data.
    /// </summary>
    public interface IImportConverter
    {
        /// <summary>
        /// Converts the exporter xml file into an NVivo xml file, which the caller can optionally perform further processing on before launching the import process.
        /// Also validates the input file.
        /// Can be multiple instances of the converter class at any given time, eg. when importing multiple Evernote collections into multiple projects, 
        /// so you cannot hardcode temporary files with static values. You have to dynamically use unique temporary input and output files, say using aBasePath given
        /// by the calling conversion module, and only return the path and file name of the output file. 
        /// </summary>
        /// <param name="anInputFile">Evernote Collection export file - Enex or ZIP</param>
        /// <param name="anOutputFile">the converter's dynamically generated unique temp file path</param>
        /// <returns>Enumerable of information about each converted note in the import file.</returns>
        List<SourceMetadata> Convert(string anInputFile, IEnumerable<SourceMetadata> aSourceMetadataList, string anOutputFile,
                                     bool aCreateNodesFromTags, Func<string,string> aGetLocalizedString);

        /// <summary>
        /// Any cleanup that needs to be done after you're done. Eg. delete temp working directory.
        /// </summary>
        void Cleanup();

        /// <summary>
        /// Return enough data about the source materials so that the main interface can show progress to the user.
        /// </summary>
        /// <param name="anInputFile">Evernote Collection export file - Enex or ZIP</param>
        List<SourceMetadata> ParseMetadata(string anInputFile);

        /// <summary>
        /// Convert directly from Evernote's SDK NoteStore.Note objects to Nvivo xml import format.
        /// </summary>
        List<SourceMetadata> Convert(IEnumerable<Note> aNoteList, string anOutputFile, bool aCreateNodesFromTags, Func<string, string> aGetLocalizedString);
    }
}
