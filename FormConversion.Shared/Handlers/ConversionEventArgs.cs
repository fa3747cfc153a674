using System;

namespace FormConversion.Shared.Handlers
{
    /// <summary>
    /// Status or message for a processing step; all values are optional.
    /// </summary>
    public class ConversionEventArgs : EventArgs
    {
        /// <summary>
        /// Message associated with the event.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// The current status of a processing step.
        /// </summary>
        public string Status { get; }

        /// <summary>
        /// Unique Id of form being processed
        /// </summary>
        public Guid InstanceId { get; set; }

        /// <summary>
        /// An empty Guid means the event is tied to no particular form instance.
        /// </summary>
        public ConversionEventArgs(string message = "", string status = "", Guid instanceId = default(Guid))
        {
            Status = status;
            Message = message;
            InstanceId = instanceId;
        }
    }
}
