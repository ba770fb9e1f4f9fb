/*
 * Data holder for a named service's token, token secret and UTC expiry, with no behavior.
 */
using System;

namespace ZENMEREX.OneNote.AddIn.Core.DTO
{
    public class ServiceApplicationInfo
    {
        public string ServiceName { get; set; }
        public string Token { get; set; }
        public string TokenSecret { get; set; }
        public DateTime ExpiryUtc { get; set; }
    }
}
