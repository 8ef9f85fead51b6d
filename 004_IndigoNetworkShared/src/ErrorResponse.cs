namespace Indigo.Network.Shared
{
    /// <summary>
    /// Represents a network message that is expected as a response and indicates an error occurred.
    /// Event value: 1
    /// </summary>
    public class ErrorResponse : IResponse, IMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorResponse"/> class.
        /// </summary>
        public ErrorResponse()
        {
            // Every ErrorResponse carries event 1. This constructor leaves Message null, unlike
            // the other one.
            this.Event = 1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorResponse"/> class.
        /// </summary>
        /// <param name="errorId"> The error id. </param>
        /// <param name="message"> Optional debug message. </param>
        /// <param name="debug"> If enabled, sets the <paramref name="message"/> value. </param>
        public ErrorResponse(int errorId, string message = null, bool debug = false)
        {
            this.Event = 1;
            this.ErrorId = errorId;

            // Message is filled only when debug is true; otherwise any supplied message is dropped
            // and Message is empty.
            if (debug)
            {
                // A null message becomes empty, so this constructor never leaves Message null.
                this.Message = message ?? string.Empty;
            }
            else
            {
                this.Message = string.Empty;
            }
        }

        /// <summary>
        /// Gets the event. 
        /// </summary>
        public int Event { get; private set; }

        /// <summary>
        /// Gets or sets the error id.
        /// </summary>
        public int ErrorId { get; set; }

        /// <summary>
        /// Gets an optional error message.
        /// </summary>
        public string Message { get; private set; }
    }
}
