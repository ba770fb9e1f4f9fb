/*
 * Declares callbacks for a logging run's start, percentage progress, description text and
 * completion.
 */
using System;

namespace ZENMEREX.Tools.SQLRepair.Business.Services
{
    public interface ILoggingServiceListener
    {
        void Started();
        void Progress(int aPercent);
        void Description(string aDescription);
        void Completed();
    }
}
