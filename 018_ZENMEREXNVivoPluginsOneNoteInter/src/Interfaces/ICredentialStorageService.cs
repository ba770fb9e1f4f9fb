/*
 * Holds an untyped credentials object; Load needs its runtime type to rebuild it.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.OneNote.Interface.Interfaces
{
    public interface ICredentialStorageService
    {
      object Credentials { get; set; }
      void Load(Type aCredentialsObjectType );
      void Save();
      void Delete();
    }
}
