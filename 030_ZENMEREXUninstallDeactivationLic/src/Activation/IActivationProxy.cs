/*
 * ActivationProxy implements this contract: it deactivates a full licence key and reports the
 * outcome through three ref arguments.
 */
using System;
using System.Net;

namespace ZENMEREX.NVivo.Common.Business.Activation
{
    public interface IActivationProxy
    {
        void DeactivateByInternet(string fullLicenseKey, NetworkCredential credential, ref string resultDescription, ref string error, ref DateTime activated);
    }
}
