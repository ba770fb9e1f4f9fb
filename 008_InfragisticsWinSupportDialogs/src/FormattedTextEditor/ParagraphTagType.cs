/*
 * Declares four internal paragraph alignment values: left, center, right and justify.
 */
using System;

namespace Infragistics.Win.SupportDialogs.FormattedTextEditor
{
    #region ParagraphTagType Enum

    /// <summary>
    /// Underlying values count up from zero, so Left is 0 and Justify is 3.
    /// </summary>
    internal enum ParagraphTagType { Left, Center, Right, Justify };

    #endregion // ParagraphTagType Enum
}
