/*
 * Converts an Evernote .enex export file into an interchange file, in two passes over the same
 * helpers. ParseMetadata preprocesses the export into a fresh temp folder, parses it with no note
 * selection and no progress sink, turns every parsed entry into a SourceMetadata and deletes the
 * folder. Convert repeats the preprocessing, parses only the notes in the caller's metadata list
 * while reporting progress through this instance, then has EvernoteConverterHelper write the
 * interchange file. The note-list Convert overload throws NotSupportedException, and Convert
 * leaves its temp folder for Cleanup to delete.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;

namespace ZENMEREX.Tools.ImportConverters
{
    public class EvernoteConverter : IImportConverter, IImportConverterProgressAndCancellation
    {
        #region Fields

        /// <summary>
        /// Overall progress total set by Convert: 2 steps per selected note plus 2, so 5 selected
        /// notes give 12.
        /// </summary>
        private int myTotalConvertOperations;
        /// <summary>
        /// Zero while parsing, then the selected-note count while the interchange file is written,
        /// so both steps map onto one range.
        /// </summary>
        private int myCurrentStageConvertTotal;
        private IImportConverterProgressAndCancellation myProgressAndCancellationProvider;
        private string myTempFolder = string.Empty;

        #endregion

        #region Constructor

        public EvernoteConverter(IImportConverterProgressAndCancellation aProgressAndCancellationProvider)
        {
            myProgressAndCancellationProvider = aProgressAndCancellationProvider;
        }

        #endregion

        #region Implmentation of ImportConverter
        public List<SourceMetadata> ParseMetadata(string anInputFile)
        {
            if (!File.Exists(anInputFile))
            {
                throw new FileNotFoundException();
            }

            // ParseMetadata needs its own temp folder for the preprocessed copy; it overwrites any
            // folder path a prior call left.
            myTempFolder = ConverterUtil.GetTempFolder();

            string preProcessEnexFile = EvernoteConverterHelper.PreProcessExportFile(anInputFile, myTempFolder);
            List<SourceMetadata> createdSourceMetadataList = null; //not used

            // Each dictionary value is a list of parsed entries, and SelectMany flattens them, so
            // two keys holding 1 and 2 entries give 3 SourceMetadata, all with Filepath set to the
            // input file.
            var sourceMetadataList = EvernoteConverterHelper.ParseAndConvertEvernoteEnexFile(preProcessEnexFile, myTempFolder, null, out createdSourceMetadataList, null)
                .Values.SelectMany(infoList => infoList, (infoList, info) => new SourceMetadata
                {
                    Filepath = anInputFile,
                    Name = info.Title,
                    CaptureDatetime = info.CreatedDate,
                    ModifiedDateTime = info.UpdatedDate
                }).ToList();

            // Runs only when parsing succeeds; if it throws, the temp folder remains until Cleanup
            // is called.
            Cleanup();

            return sourceMetadataList;
        }

        public List<SourceMetadata> Convert(string anInputFile, IEnumerable<SourceMetadata> aSourceMetadataList, string anOutputFile, bool aCreateNodesFromTags, Func<string, string> aGetLocalizedString)
        {
            if (aGetLocalizedString == null)
            {
                throw new ArgumentNullException("aGetLocalizedString");
            }
            if (aSourceMetadataList == null || !aSourceMetadataList.Any())
            {
                throw new ArgumentException("Must specify a note to import from the .enex file");
            }

            // The total counts the notes selected by the caller, not every note in the file.
            var totalConvertOperations = aSourceMetadataList.Count();
            myTotalConvertOperations = totalConvertOperations*2+2; // For 2 stages: parsing/converting + secondParsing/saving
            myCurrentStageConvertTotal = 0;

            if (!File.Exists(anInputFile))
            {
                throw new FileNotFoundException();
            }

            myTempFolder = ConverterUtil.GetTempFolder();

            string preProcessEnexFile = EvernoteConverterHelper.PreProcessExportFile(anInputFile, myTempFolder);
            List<SourceMetadata> createdSourceMetadataList = null;
            // Passing this, not the outer provider, lets stage offsets be applied to the helper's
            // counts before forwarding.
            var convertedNoteToInfosDictionary = EvernoteConverterHelper.ParseAndConvertEvernoteEnexFile(preProcessEnexFile, myTempFolder, aSourceMetadataList, out createdSourceMetadataList, this);

            if (myProgressAndCancellationProvider != null && myProgressAndCancellationProvider.IsCancellationRequested)
            {
                return Enumerable.Empty<SourceMetadata>().ToList();
            }

            myCurrentStageConvertTotal = totalConvertOperations;

            if (convertedNoteToInfosDictionary.Any())
            {
                EvernoteConverterHelper.CreateInterchangeFile(convertedNoteToInfosDictionary, anOutputFile, aCreateNodesFromTags, this, aGetLocalizedString);

                if (myProgressAndCancellationProvider != null && myProgressAndCancellationProvider.IsCancellationRequested)
                {
                    return Enumerable.Empty<SourceMetadata>().ToList();
                }
            }
            return createdSourceMetadataList;
        }

        /// <summary>
        /// Delete errors are swallowed so Cleanup does not fail the caller; the folder then stays
        /// on disk.
        /// </summary>
        public void Cleanup()
        {
            if (!string.IsNullOrEmpty(myTempFolder) && Directory.Exists(myTempFolder))
            {
                try
                {
                    Directory.Delete(myTempFolder, true);
                }
                catch
                {
                    // Do nothing, the temp folder will be cleaned up by windows eventually.
                }
            }
        }
        #endregion

        #region Implmentation of IImportConverterProgressAndCancellation

        public void ReportImportProgress(int aCurrentCount, int aTotalCount)
        {
            if (myProgressAndCancellationProvider != null)
            {
                // The helper's own total is ignored; during writing with 5 selected notes, a count
                // of 3 is forwarded as 8 of 12.
                myProgressAndCancellationProvider.ReportImportProgress(myCurrentStageConvertTotal + aCurrentCount, myTotalConvertOperations);
            }
        }

        public bool IsCancellationRequested
        {
            get { return myProgressAndCancellationProvider != null && myProgressAndCancellationProvider.IsCancellationRequested; }
        }
        #endregion

        #region Other public interface
        /// <summary>
        /// Not supported by this converter.
        /// </summary>
        public List<SourceMetadata> Convert(IEnumerable<ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.DTO.Note> aNoteList,
            string anOutputFile, bool aCreateNodesFromTags,
            Func<string, string> aGetLocalizedString)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
