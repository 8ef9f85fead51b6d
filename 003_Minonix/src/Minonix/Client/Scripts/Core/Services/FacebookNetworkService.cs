/*
 * Keeps the social friend list in SocialNetworkModel up to date with gift state and game
 * characters. GiftRecipients holds the character ids that already got a gift today, and
 * UpdateHeroesFbFriendsOnTodayReceipents copies that onto the friends' IsReceiveGiftToDay flags,
 * while SetGiftableFriends only sets flags. The lookup methods map between social ids, character
 * ids and names by scanning SocialFriends, and skip friends with no FacebookUser. GetFacebookUsers
 * posts ids to the statistics endpoint and adds the returned users to SocialUsers.
 */
using System;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using Minonix.Client.Core;
using Minonix.Client.Common.Models;
using Motor.Shared;
using JetBrains.Annotations;
using Minonix.Utils.Logger;
using Minonix.Network;
using Minonix.Core.Logger;
using Motor.Protocol.Statistics;


namespace Minonix.Client.Scripts.Core.Services
{
    public class FacebookNetworkService : ISocialNetworkService
    {
        [Inject]
        public ISocialNetworkModel SocialNetworkModel { get; set; }
        [Inject]
        public IApp App { get; set; }

        public List<ObjectId> GiftRecipients { get; set; }

        public FacebookNetworkService()
        {
            // Created here so GiftRecipients is not null unless someone sets it to null.
            GiftRecipients = new List<ObjectId>();
        }

        public void UpdateHeroesFbFriendsOnTodayReceipents()
        {
            // With an empty list the flags keep their previous values and are not cleared.
            if (GiftRecipients.Count == 0) return;
            for (int i = 0; i < SocialNetworkModel.SocialFriends.Count; i++)
            {
                if (SocialNetworkModel.SocialFriends[i].FacebookUser != null)
                {
                    // Each friend with a FacebookUser gets true or false from GiftRecipients, so
                    // flags can be cleared here as well as set.
                    SocialNetworkModel.SocialFriends[i].IsReceiveGiftToDay =
                        GiftRecipients.Contains(SocialNetworkModel.SocialFriends[i].FacebookUser.CharacterId);
                }
            }
        }

        /// <summary>
        /// Only ever sets flags to true. Friends missing from idsList keep whatever flag they had.
        /// </summary>
        public void SetGiftableFriends(List<ObjectId> idsList)
        {
            for (int i = 0; i < SocialNetworkModel.SocialFriends.Count; i++)
            {
                if (SocialNetworkModel.SocialFriends[i].FacebookUser != null
                    && idsList.Contains(SocialNetworkModel.SocialFriends[i].FacebookUser.CharacterId))
                {
                    SocialNetworkModel.SocialFriends[i].IsReceiveGiftToDay = true;
                }
            }
        }

        /// <summary>
        /// The output follows the order of idsList. Ids with no matching friend are dropped, and a
        /// repeated id gives repeated character ids. For example, ["a", "x", "a"] with only "a"
        /// known yields two copies of a's character id.
        /// </summary>
        public List<ObjectId> GetCharactersIdsByFbIds(List<string> idsList)
        {
            List<ObjectId> retval = new List<ObjectId>();
            for (int i = 0; i < idsList.Count; i++)
            {
                for (int j = 0; j < SocialNetworkModel.SocialFriends.Count; j++)
                {
                    if (SocialNetworkModel.SocialFriends[j].Id == idsList[i] && SocialNetworkModel.SocialFriends[j].FacebookUser != null)
                    {
                        retval.Add(SocialNetworkModel.SocialFriends[j].FacebookUser.CharacterId);
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Returns the name of the first friend whose character id matches, or null if none
        /// matches.
        /// </summary>
        public string GetNameById(ObjectId id)
        {
            for (int j = 0; j < SocialNetworkModel.SocialFriends.Count; j++)
            {
                if (SocialNetworkModel.SocialFriends[j].FacebookUser != null && SocialNetworkModel.SocialFriends[j].FacebookUser.CharacterId == id)
                {
                    return SocialNetworkModel.SocialFriends[j].Name;
                }
            }
            return null;
        }

        /// <summary>
        /// Posts ids to the statistics endpoint with type as the last path segment. Failure is only
        /// logged, and onCompleteAction is not called then.
        /// </summary>
        public void GetFacebookUsers<T>(List<T> ids, string type,
            Action<List<FacebookUser>> onCompleteAction)
        {
            RestClient.PostRequestAsync(App.Endpoints.Statistics + "facebook/users/" + type,
                      ids,
                      (List<FacebookUser> responce) =>
                      {
                          if (responce.Count == 0)
                              LogService.Warning(this, LogType.Network, "GetFacebookUsers count = 0");
                          else
                          {
                              for (int i = 0; i < responce.Count; i++)
                              {
                                  // Users already cached keep their entry, so a newer response
                                  // does not overwrite them.
                                  if(!SocialNetworkModel.SocialUsers.ContainsKey(responce[i].CharacterId))
                                    SocialNetworkModel.SocialUsers.Add(responce[i].CharacterId, responce[i]);
                              }
                          }
                          // The callback gets a copy, so changing it does not change the response
                          // list.
                          onCompleteAction(new List<FacebookUser>(responce));
                      },
                      (string failed) => LogService.Error(this, LogType.Network, "GetFacebookUsers failed: {0}", failed));
        }
    }
}
