namespace ZENMEREX.NVivo.SalienceHost.Interface
{
    /// <summary>
    /// Both formats take one argument in {0}; client and host must fill it with the same value to
    /// reach the same pipe and event.
    /// </summary>
    public class Constants
    {
        // Named Pipe (IPC) channel address
        public const string NAMED_PIPE_ADDRESS_FORMAT = @"net.pipe://localhost/nvivo/saliencehost/{0}";

        // Named event, used as an indicator that the
        // SalienceHost is ready for requests
        public const string READY_EVENT_NAME_FORMAT = @"event:NVivo:SalienceHost:{0}";
    }
}
