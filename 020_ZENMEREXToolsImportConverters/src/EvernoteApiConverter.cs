/*
 * Turns an in-memory sequence of Evernote notes into an interchange file at a given path, while
 * the file-based IImportConverter entry points throw NotSupportedException. Convert builds source
 * metadata from each note, creates a temp folder, hands the notes to EvernoteConverterHelper to
 * convert into that folder, then has the helper write the interchange file from the result. The
 * instance passes itself to both helper steps as the progress and cancellation sink, shifting each
 * step's counts into one overall total before forwarding them to the outer provider. The temp
 * folder outlives Convert, and Cleanup deletes it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.DTO;

namespace ZENMEREX.Tools.ImportConverters
{
    public class EvernoteApiConverter : IImportConverter, IImportConverterProgressAndCancellation
    {
        #region Fields

        /// <summary>
        /// Overall progress total for the current Convert; for 3 notes it is 3*2+2 = 8.
        /// </summary>
        private int myTotalConvertOperations;
        /// <summary>
        /// Offset added to counts reported by the helper: 0 during the first step, then the note
        /// count during the second.
        /// </summary>
        private int myCurrentStageConvertTotal;
        private IImportConverterProgressAndCancellation myProgressAndCancellationProvider;
        /// <summary>
        /// Empty until Convert runs; each Convert replaces it, so Cleanup removes only the folder
        /// from the latest call.
        /// </summary>
        private string myTempFolder = string.Empty;

        #endregion

        #region Constructor

        public EvernoteApiConverter(IImportConverterProgressAndCancellation aProgressAndCancellationProvider)
        {
            myProgressAndCancellationProvider = aProgressAndCancellationProvider;
        }

        #endregion

        #region Implmentation of ImportConverter

        public List<SourceMetadata> ParseMetadata(string anInputFile)
        {
            throw new NotSupportedException();
        }

        public List<SourceMetadata> Convert(string anInputFile, IEnumerable<SourceMetadata> aSourceMetadataList,
            string anOutputFile, bool aCreateNodesFromTags, Func<string, string> aGetLocalizedString)
        {
            throw new NotSupportedException();
        }

        public void Cleanup()
        {
            // Deletion failures are swallowed, leaving the folder in place rather than failing the
            // caller.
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
                // aTotalCount is ignored; with 3 notes in the second step, a helper count of 2
                // becomes 3+2 = 5 of 8.
                myProgressAndCancellationProvider.ReportImportProgress(myCurrentStageConvertTotal + aCurrentCount, myTotalConvertOperations);
            }
        }

        public bool IsCancellationRequested
        {
            get { return myProgressAndCancellationProvider != null && myProgressAndCancellationProvider.IsCancellationRequested; }
        }

        #endregion

        #region Public interface

        /// <summary>
        /// Convert the given notes.
        /// This function is not thread safe.
        /// </summary>
        /// <param name="aNoteList">The list of notes go get.</param>
        /// <param name="anOutputFile">The NIF file path to be generated.</param>
        /// <param name="aCreateNodesFromTags">If true, create nodes in NIF file from the tags found in parsed evernote content.</param>
        /// <param name="aGetLocalizedString">Function for getting localized string.</param>
        public List<SourceMetadata> Convert(IEnumerable<Note> aNoteList, string anOutputFile, bool aCreateNodesFromTags, Func<string, string> aGetLocalizedString)
        {
            if (aGetLocalizedString == null)
            {
                throw new ArgumentNullException("aGetLocalizedString");
            }

            if (aNoteList == null || !aNoteList.Any())
            {
                throw new ArgumentException("No evernote content to convert");
            }

            // Each note yields a SourceMetadata carrying only its title, created and updated
            // times; the helper receives this list alongside the notes.
            var sourceMetadataList = new List<SourceMetadata>();
            foreach (var note in aNoteList)
            {
                sourceMetadataList.Add(new SourceMetadata
                {
                    Name = note.Title,
                    CaptureDatetime = note.Created,
                    ModifiedDateTime = note.Updated
                });
            }

            var totalConvertOperations = aNoteList.Count();
            myTotalConvertOperations = totalConvertOperations*2+2; // For 2 stages: parsing/converting + secondParsing/saving
            myCurrentStageConvertTotal = 0;

            myTempFolder = ConverterUtil.GetTempFolder();
            List<SourceMetadata> createdSourceMetadataList = null;

            var convertedNoteToInfosDictionary = EvernoteConverterHelper.ConvertEvernoteApiContent(
                aNoteList, 
                myTempFolder,
                sourceMetadataList, 
                out createdSourceMetadataList, 
                this);

            // A cancel during the first step returns an empty list and skips writing the
            // interchange file; the temp folder stays until Cleanup.
            if (myProgressAndCancellationProvider != null && myProgressAndCancellationProvider.IsCancellationRequested)
            {
                return Enumerable.Empty<SourceMetadata>().ToList();
            }

            myCurrentStageConvertTotal = totalConvertOperations;

            // When the helper converted nothing, no interchange file is written, but the created
            // metadata list is still returned.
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
        #endregion
    }
}
