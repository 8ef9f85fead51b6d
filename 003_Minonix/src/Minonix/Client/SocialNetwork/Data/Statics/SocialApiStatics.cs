namespace Minonix.Client.SocialNetwork.Data.Statics
{
    /// <summary>
    /// The logged-in social user's id and access token, and the picture url of a user.
    /// </summary>
    public static class SocialApiStatics
    {
        public static string UserId { get; set; }

        public static string AccessToken { get; set; }

        public static string GetFbPhotoUrl(string userId)
        {
            return string.Format("https://graph.facebook.com/{0}/picture?type=square", userId);
        }
    }
}
