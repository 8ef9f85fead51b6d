/*
 * Data for the Facebook override popup: the character summary shown (name, level, gems) and an
 * optional Facebook id for the avatar. It also holds account, key and character ids, and the whole
 * object is passed to UseAnotherProfileSignal when the user picks No.
 */
using Minonix.Client.Gui.Services;
using Motor.Protocol.Statistics;
using Motor.Shared;

namespace Minonix.Client.Gui.Views.Popup.Facebook
{
    /// <summary>
    /// Popup Data
    /// </summary>
    public sealed class FacebookOverrideData : IValueObject
    {
        #region Fields

        public string Name { get; set; }
        public bool IsDebug { get; set; }

        public CharacterInfo CharacterInfo { get; set; }

        /// <summary>
        /// FaceBook ID
        /// </summary>
        public string FacebookId { get; set; }

        public ObjectId AccountId { get; set; }
        public ObjectId PrivateKey { get; set; }
        public ObjectId CharacterId { get; set; }

        #endregion
    }
}
