/*
 * Turns a tree item from the view model into the pack-URI string of its icon for WPF binding, and
 * only this forward direction is supported. Convert rejects null and anything that is not a
 * OneNoteViewItem, gives default, section-group and page items a fixed file, and hands notebooks
 * and sections to GetOneNoteItemImageFile, which joins the item kind with its color to form the
 * file name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using ZENMEREX.OneNote.AddIn.ViewModel;

namespace ZENMEREX.OneNote.AddIn.Controls
{
    public class OneNoteViewItemToIconConverter : IValueConverter
    {
        /// <summary>
        /// Pack URI into this assembly's Resources folder: {0} is a file-name prefix, either empty
        /// or the item kind, and {1} is the rest of the file name, so prefix "Notebook" with
        /// "Red.png" gives .../Resources/NotebookRed.png.
        /// </summary>
        private const string RESOURCE_PATH = "/ZENMEREX.OneNote.AddIn.v12;component/Resources/{0}{1}";


        /// <summary>
        /// Throws instead of returning a fallback icon: ArgumentNullException for null,
        /// InvalidOperationException for any other type, and ArgumentOutOfRangeException for an
        /// item type outside the five handled.
        /// </summary>
        public object Convert(object aValue, Type aTargetType, object aParameter, CultureInfo aCultureInfo)
        {
            if (aValue == null)
            {
                throw new ArgumentNullException("aValue", @"Parameter cannot be null");
            }
            var oneNoteViewItem = aValue as OneNoteViewItem;
            if (oneNoteViewItem == null)
            {
                throw new InvalidOperationException(@"Parameter aValue must be of type ZENMEREX.OneNote.AddIn.ViewModel.OneNoteViewItem");
            }
            switch (oneNoteViewItem.ItemType)
            {
                // Kinds without a color use a fixed file with an empty prefix, so Default yields
                // .../Resources/Default.png.
                case OneNoteItemType.Default: {
                        return String.Format(RESOURCE_PATH, String.Empty, "Default.png");
                    }
                case OneNoteItemType.Notebook: {
                        return GetOneNoteItemImageFile(oneNoteViewItem.Color, "Notebook");
                    }
                case OneNoteItemType.SectionGroup: {
                        return String.Format(RESOURCE_PATH, String.Empty, "SectionGroups.png");
                    }
                case OneNoteItemType.Section: {
                        return GetOneNoteItemImageFile(oneNoteViewItem.Color, "Section");
                    }
                case OneNoteItemType.Page: {
                        return String.Format(RESOURCE_PATH, String.Empty, "Page.png");
                    }
                default: {
                        throw new ArgumentOutOfRangeException();
                    }
            }
        }


        /// <summary>
        /// An icon path cannot be mapped back to an item, so any binding that writes back through
        /// this converter throws.
        /// </summary>
        public object ConvertBack(object aValue, Type aTargetType, object aParameter, CultureInfo aCultureInfo)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Each color maps to a file named kind plus color, so a Section colored BlueMist resolves
        /// to SectionBlueMist.png. Every kind passed here therefore needs one image per listed
        /// color in Resources, and a color value not listed throws.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1502:AvoidExcessiveComplexity", Justification = "This is just a big lookup table")]
        private static string GetOneNoteItemImageFile(OneNoteColor aColor, string aFilenameBeginsWith)
        {
            switch (aColor)
            {
                case OneNoteColor.None: return String.Format(RESOURCE_PATH, aFilenameBeginsWith, "None.png");
                case OneNoteColor.Blue: return String.Format(RESOURCE_PATH, aFilenameBeginsWith, "Blue.png");
                case OneNoteColor.Yellow: return String.Format(RESOURCE_PATH, aFilenameBeginsWith, "Yellow.png");
                case OneNoteColor.Green: return String.Format(RESOURCE_PATH, aFilenameBeginsWith, "Green.png");
                case OneNoteColor.Red: return String.Format(RESOURCE_PATH, aFilenameBeginsWith, "Red.png");
                case OneNoteColor.Purple: return String.Format(RESOURCE_PATH, aFilenameBeginsWith, "Purple.png");
                case OneNoteColor.Cyan: return String.Format(RESOURCE_PATH, aFilenameBeginsWith, "Cyan.png");
                case OneNoteColor.Orange: return String.Format(RESOURCE_PATH, aFilenameBeginsWith, "Orange.png");
                case OneNoteColor.Magenta: return String.Format(RESOURCE_PATH, aFilenameBeginsWith, "Magenta.png");
                case OneNoteColor.BlueMist: return String.Format(RESOURCE_PATH, aFilenameBeginsWith, "BlueMist.png");
                case OneNoteColor.PurpleMist: return String.Format(RESOURCE_PATH, aFilenameBeginsWith, "PurpleMist.png");
                case OneNoteColor.Tan: return String.Format(RESOURCE_PATH, aFilenameBeginsWith, "Tan.png");
                case OneNoteColor.Lemon: return String.Format(RESOURCE_PATH, aFilenameBeginsWith, "Lemon.png");
                case OneNoteColor.Apple: return String.Format(RESOURCE_PATH, aFilenameBeginsWith, "Apple.png");
                case OneNoteColor.Teal: return String.Format(RESOURCE_PATH, aFilenameBeginsWith, "Teal.png");
                case OneNoteColor.RedChalk: return String.Format(RESOURCE_PATH, aFilenameBeginsWith, "RedChalk.png");
                case OneNoteColor.Silver: return String.Format(RESOURCE_PATH, aFilenameBeginsWith, "Silver.png");
                default: throw new ArgumentOutOfRangeException("aColor");
            }
        }
    }
}
