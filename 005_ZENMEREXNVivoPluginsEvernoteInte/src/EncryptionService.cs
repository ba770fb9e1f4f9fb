/*
 * Turns credentials into bytes readable only by the current Windows user, and back.
 * ProtectEvernoteCredentials writes the credentials into a memory stream with a BinaryWriter in a
 * fixed field order, putting a boolean presence flag before each optional part. It then encrypts
 * the buffer with DPAPI in CurrentUser scope with fixed entropy. UnprotectEvernoteCredentials
 * decrypts and reads the fields back in exactly that order. Both methods swallow every exception
 * and return null instead, so callers see failure only as a null result.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.Interfaces;

namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core
{
    public class EncryptionService : IEncryptionService
    {
        /// <summary>
        /// Must be byte-for-byte the same when protecting and unprotecting, because data protected
        /// with different entropy cannot be unprotected; changing it invalidates every saved
        /// credential file.
        /// </summary>
        private static readonly byte[] ADDITIONAL_PROTECTION_ENTROPY = {0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09};
        private static IEncryptionService myInstance;
        
        public byte[] ProtectEvernoteCredentials(IEvernoteCredentials aToken)
        {
            byte[] protectedBytes = null;
            try
            {
                var ms = new MemoryStream();
                var writer = new BinaryWriter(ms);

                WriteCredentials(writer, aToken);
                // Makes sure all written bytes are in the memory stream before ToArray copies
                // them.
                writer.Flush();

                //Encrypt the data using DataProtectionScope.CurrentUser. The result can be decrypted
                //only by the same current user.
                protectedBytes = ProtectedData.Protect(ms.ToArray(), ADDITIONAL_PROTECTION_ENTROPY, DataProtectionScope.CurrentUser);
            }
            catch
            {
            }

            return protectedBytes;
        }

        public IEvernoteCredentials UnprotectEvernoteCredentials(byte[] anEncryptedByteArray)
        {
            IEvernoteCredentials aCredential = null;
            try
            {
                // to decrypt you should use DataProtectionScope.CurrentUser (meaning each user can only decrypt their own token)
                byte[] bytes = ProtectedData.Unprotect(anEncryptedByteArray, ADDITIONAL_PROTECTION_ENTROPY, DataProtectionScope.CurrentUser);
                MemoryStream ms = new MemoryStream(bytes);

                // Truncated or malformed plaintext makes a Read call throw, and the catch turns
                // that into a null result.
                aCredential = ReadCredentials(new BinaryReader(ms));
            }
            catch
            {
            }

            return aCredential;
        }

        public static IEncryptionService Instance
        {
            get 
            {
                if (myInstance == null)
                {
                    myInstance = new EncryptionService();
                }

                return myInstance;
            }
        }

        /// <summary>
        /// The layout is a presence flag, Username, a token presence flag, then AccessToken,
        /// UserId, Shard, WebApiUrlPrefix, NoteStorUrl and Expiration as a 64-bit value;
        /// ReadCredentials must mirror it. For example, Username "a" with no token gives the bytes
        /// 01, 01, 01 61, 00: the credentials flag, the string flag, the length-prefixed "a" and
        /// the token flag.
        /// </summary>
        private static void WriteCredentials(BinaryWriter aWriter, IEvernoteCredentials aCredentials)
        {
            aWriter.Write(aCredentials != null);
            if (aCredentials == null)
            {
                return;
            }

            WriteString(aWriter, aCredentials.Username);

            IEvernoteOAuthToken token = aCredentials.OAuthToken;
            aWriter.Write(token != null);
            if (token == null)
            {
                return;
            }

            WriteString(aWriter, token.AccessToken);
            WriteString(aWriter, token.UserId);
            WriteString(aWriter, token.Shard);
            WriteString(aWriter, token.WebApiUrlPrefix);
            WriteString(aWriter, token.NoteStorUrl);
            // ToBinary keeps the DateTime Kind, which FromBinary restores on read.
            aWriter.Write(token.Expiration.ToBinary());
        }

        private static IEvernoteCredentials ReadCredentials(BinaryReader aReader)
        {
            if (!aReader.ReadBoolean())
            {
                return null;
            }

            var credentials = new EvernoteCredentials();
            credentials.Username = ReadString(aReader);

            if (aReader.ReadBoolean())
            {
                var token = new EvernoteOAuthToken();
                token.AccessToken = ReadString(aReader);
                token.UserId = ReadString(aReader);
                token.Shard = ReadString(aReader);
                token.WebApiUrlPrefix = ReadString(aReader);
                token.NoteStorUrl = ReadString(aReader);
                token.Expiration = DateTime.FromBinary(aReader.ReadInt64());
                credentials.OAuthToken = token;
            }

            return credentials;
        }

        /// <summary>
        /// A null string is stored as a single false byte, while an empty string is stored as true
        /// followed by a zero length, so the two stay distinct.
        /// </summary>
        private static void WriteString(BinaryWriter aWriter, string aValue)
        {
            aWriter.Write(aValue != null);
            if (aValue != null)
            {
                aWriter.Write(aValue);
            }
        }

        private static string ReadString(BinaryReader aReader)
        {
            return aReader.ReadBoolean() ? aReader.ReadString() : null;
        }
    }
}
