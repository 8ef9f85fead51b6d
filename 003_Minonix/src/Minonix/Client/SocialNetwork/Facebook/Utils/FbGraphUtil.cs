namespace Minonix.Client.SocialNetwork.Facebook.Utils
{
    /// <summary>
    /// Graph API queries.
    /// </summary>
    public static class FbGraphUtil
    {
        public static string GetPictureQuery(string userId, int width, int height)
        {
            return string.Format("/{0}/picture?width={1}&height={2}", userId, width, height);
        }
    }
}
