/*
 * Error message sent under the Error code, carrying an error id and a message that is sent only in
 * debug mode.
 */
namespace Minonix.Network.Responses
{
    public class ErrorResponse2 : ResponseBase
    {
        /// <summary>
        /// Leaves ErrorId at 0 and Message null.
        /// </summary>
        public ErrorResponse2() { }

        public ErrorResponse2(int errorId, string message = null, bool debug = false)
        {
            ErrorId = errorId;

            // With debug false the message is always replaced by an empty string; with debug true
            // a null message also becomes empty.
            if (debug)
            {
                Message = message ?? string.Empty;
            }
            else
            {
                Message = string.Empty;
            }
        }
        public override int Event
        {
            get { return Events.Error; }
        }

        public int ErrorId { get; set; }

        public string Message { get; private set; }
    }
}
