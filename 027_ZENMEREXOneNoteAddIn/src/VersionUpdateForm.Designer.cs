namespace ZENMEREX.OneNote.AddIn
{
  partial class VersionUpdateForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VersionUpdateForm));
      this.downloadButton = new System.Windows.Forms.Button();
      this.laterButton = new System.Windows.Forms.Button();
      this.descriptionMsg = new System.Windows.Forms.TextBox();
      this.SkipThisUpdateButton = new System.Windows.Forms.Button();
      this.descriptionBlurb = new System.Windows.Forms.TextBox();
      this.nvivoImage = new System.Windows.Forms.PictureBox();
      this.updateDescriptionTextBox = new System.Windows.Forms.TextBox();
      ((System.ComponentModel.ISupportInitialize)(this.nvivoImage)).BeginInit();
      this.SuspendLayout();
      // 
      // downloadButton
      // 
      resources.ApplyResources(this.downloadButton, "downloadButton");
      this.downloadButton.Name = "downloadButton";
      this.downloadButton.UseVisualStyleBackColor = true;
      this.downloadButton.Click += new System.EventHandler(this.DownloadButtonClick);
      // 
      // laterButton
      // 
      resources.ApplyResources(this.laterButton, "laterButton");
      this.laterButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.laterButton.Name = "laterButton";
      this.laterButton.UseVisualStyleBackColor = true;
      this.laterButton.Click += new System.EventHandler(this.LaterButtonClick);
      // 
      // descriptionMsg
      // 
      resources.ApplyResources(this.descriptionMsg, "descriptionMsg");
      this.descriptionMsg.BackColor = System.Drawing.Color.White;
      this.descriptionMsg.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.descriptionMsg.Name = "descriptionMsg";
      this.descriptionMsg.ReadOnly = true;
      this.descriptionMsg.TabStop = false;
      // 
      // SkipThisUpdateButton
      // 
      resources.ApplyResources(this.SkipThisUpdateButton, "SkipThisUpdateButton");
      this.SkipThisUpdateButton.Name = "SkipThisUpdateButton";
      this.SkipThisUpdateButton.UseVisualStyleBackColor = true;
      this.SkipThisUpdateButton.Click += new System.EventHandler(this.SkipThisUpdateButtonClick);
      // 
      // descriptionBlurb
      // 
      resources.ApplyResources(this.descriptionBlurb, "descriptionBlurb");
      this.descriptionBlurb.BackColor = System.Drawing.Color.White;
      this.descriptionBlurb.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.descriptionBlurb.Name = "descriptionBlurb";
      this.descriptionBlurb.ReadOnly = true;
      this.descriptionBlurb.TabStop = false;
      // 
      // nvivoImage
      // 
      resources.ApplyResources(this.nvivoImage, "nvivoImage");
      this.nvivoImage.Name = "nvivoImage";
      this.nvivoImage.TabStop = false;
      // 
      // updateDescriptionTextBox
      // 
      resources.ApplyResources(this.updateDescriptionTextBox, "updateDescriptionTextBox");
      this.updateDescriptionTextBox.Name = "updateDescriptionTextBox";
      this.updateDescriptionTextBox.ReadOnly = true;
      // 
      // VersionUpdateForm
      // 
      this.AcceptButton = this.downloadButton;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.CancelButton = this.laterButton;
      this.Controls.Add(this.updateDescriptionTextBox);
      this.Controls.Add(this.nvivoImage);
      this.Controls.Add(this.descriptionBlurb);
      this.Controls.Add(this.SkipThisUpdateButton);
      this.Controls.Add(this.descriptionMsg);
      this.Controls.Add(this.laterButton);
      this.Controls.Add(this.downloadButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "VersionUpdateForm";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.SystemColorsChanged += new System.EventHandler(this.VersionUpdateForm_SystemColorsChanged);
      ((System.ComponentModel.ISupportInitialize)(this.nvivoImage)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    private System.Windows.Forms.Button downloadButton;
    private System.Windows.Forms.Button laterButton;
    private System.Windows.Forms.TextBox descriptionMsg;
    private System.Windows.Forms.Button SkipThisUpdateButton;
    private System.Windows.Forms.TextBox descriptionBlurb;
    private System.Windows.Forms.PictureBox nvivoImage;
    private System.Windows.Forms.TextBox updateDescriptionTextBox;
  }
}
