/*
 * Turns any object into bytes and back; Unprotect needs the target type.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.OneNote.Interface.Interfaces
{
    interface IEncryptionService {
      byte[] Protect( object anObject );
      object Unprotect(byte[] anEncryptedByteArray, Type anObjectType);
    }
}
