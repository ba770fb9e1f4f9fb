using System;
using System.Text.RegularExpressions;
using ZENMEREX.OneNote.AddIn.Properties;
using System.Reflection;
using Microsoft.Office.Interop.OneNote;
using ZENMEREX.OneNote.AddIn.OneNote;

namespace ZENMEREX.OneNote.AddIn
{
  [System.Diagnostics.DebuggerNonUserCode]
  public partial class VersionUpdateForm : System.Windows.Forms.Form
  {
    public const int UPDATE_LATER = 0;
    public const int INSTALL_NOW = 1;
    public const int IGNORE_UPDATE = 2;
    /// <summary>
    /// Left in place when the form closes without a button click, for example from the title bar.
    /// Escape goes through laterButton and gives UPDATE_LATER.
    /// </summary>
    public const int NO_CHOOSE = -1;

    /// <summary>
    /// Matches "\n" and "\r\n" alike, so "a\nb" and "a\r\nb" both become "a\r\nb" with no doubled
    /// carriage return. A TextBox shows no line break for a bare "\n".
    /// </summary>
    private const string LINE_FEED_PATTERN = @"[\r]{0,1}\n";
    private const string CARRIAGE_LINE_FEED = "\r\n";

    private int mySelectedOption = NO_CHOOSE;

    /// <summary>
    /// Constructor.  Should only use when you want to test your dialog design in the visual studio designer.
    /// </summary>
    public VersionUpdateForm()
    {
      InitializeComponent();
      // Add support for operating system changing colors.
      VersionUpdateForm_SystemColorsChanged(this, null);
    }

    /// <summary>
    /// Constructor.  Updates the Dialog text with the response information.
    /// </summary>
    /// <param name="aResponse">The update information returned by the server.</param>
    public VersionUpdateForm(ZENMEREX.OneNote.AddIn.Core.DTO.UpdateResponse aResponse)
      : this()
    {
      // Throws if VersionId is not a dotted version string such as "2.1.0".
      var responseVersion = new Version(aResponse.VersionId);
      var currentVersion = Assembly.GetExecutingAssembly().GetName().Version;

      descriptionBlurb.Text = string.Format(Resources.VersionUpdateForm_NewVersionBlurb, responseVersion, currentVersion);

      updateDescriptionTextBox.Text = Regex.Replace(aResponse.Description, LINE_FEED_PATTERN, CARRIAGE_LINE_FEED);

      // Set the initial focus to the Download button and disable scrolling.
      updateDescriptionTextBox.Select(0, 0);
      downloadButton.Focus();
    }

    /// <summary>
    /// Gets or sets the selected option.  The different options are:
    /// VersionUpdateForm.UPDATE_LATER
    /// VersionUpdateForm.INSTALL_NOW
    /// VersionUpdateForm.IGNORE_UPDATE
    /// </summary>
    public int UserSelectedOption
    {
        get
        {
            return mySelectedOption;
        }
        set
        {
            mySelectedOption = value;
        }
    }

    /// <summary>
    /// Event handler for when the users change the operating systems colors.
    /// </summary>
    private void VersionUpdateForm_SystemColorsChanged(object sender, EventArgs e)
    {
      // High contrast uses the system control colour instead of white. The two read-only text
      // boxes are repainted to match because the designer fixes them to white.
      if(System.Windows.Forms.SystemInformation.HighContrast)
      {
        this.BackColor = System.Drawing.SystemColors.Control;
      }
      else
      {
        this.BackColor = System.Drawing.Color.White;
      }
      descriptionBlurb.BackColor = this.BackColor;
      descriptionMsg.BackColor = this.BackColor;
    }

    /// <summary>
    /// Event to be fired when the users selects the Download and Install button.
    /// </summary>
    private void DownloadButtonClick(object sender, EventArgs e)
    {
      // None of the three buttons sets a distinct DialogResult, so callers read UserSelectedOption
      // instead.
      UserSelectedOption = INSTALL_NOW;
      Close();
    }

    /// <summary>
    /// Event to be fired when the user select Skip This Update button.
    /// </summary>
    private void SkipThisUpdateButtonClick(object sender, EventArgs e)
    {
      UserSelectedOption = IGNORE_UPDATE;
      Close();
    }

    /// <summary>
    /// Event to be fired when the users selects to update later.
    /// </summary>
    private void LaterButtonClick(object sender, EventArgs e)
    {
      UserSelectedOption = UPDATE_LATER;
      Close();
    }
  }
}
