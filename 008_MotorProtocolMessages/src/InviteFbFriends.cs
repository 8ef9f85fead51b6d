/*
 * Request carrying a list of Facebook id strings under tag 1; the list is null until set, so
 * Default holds a null list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class InviteFbFriends : Message
{
  public override int Id
  {
    get { return 1372711507; }
  }

  public override string Name
  {
    get { return "InviteFbFriends"; }
  }

  #region Fields

  [ProtoMember(1)]
  public List<String> FacebookIds {get;set;}

  #endregion Fields

  #region Static Fields
  public static readonly InviteFbFriends Default = new InviteFbFriends ();

  #endregion Static Fields
}
}
