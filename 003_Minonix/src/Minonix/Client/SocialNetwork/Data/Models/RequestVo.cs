namespace Minonix.Client.SocialNetwork.Data.Models
{
    /// <summary>
    /// A game request (invite or gift) sent to the listed friends.
    /// </summary>
    public class RequestVo
    {
        public string Message { get; set; }

        public string Title { get; set; }

        public string[] To { get; set; }
    }
}
