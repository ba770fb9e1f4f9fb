/*
 * Contract for signing in and out, each call tied to a Windows Forms parent control, and for
 * cancellable asynchronous loading of the notebook tree, section page order and page content.
 * GetPageContent also takes an IProgress handler for download progress reports.
 */
using ZENMEREX.NVivo.Plugins.OneNote.Interface.DTOs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ZENMEREX.NVivo.Plugins.OneNote.Interface.Interfaces {
  public interface IOneNotePlugin  {
     bool AuthenticateFromStoredCredentials(Control parentControl);
     bool Login(Control parentControl);
     void Logout(Control parentControl);
     Task<IList<INotebook>> GetAllNotebooksAndPages(CancellationToken cancellationToken);
     Task SetPageOrderInSection(ISection section, CancellationToken cancellationToken);
     Task<GetPageContentResults> GetPageContent(IList<IPage> pages, CancellationToken cancellationToken, IProgress<OneNotePageDownloadProgress> progressHandler);
  }
}
