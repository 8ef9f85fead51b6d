/*
 * Success message returning two string lists, FbInvitesAccepted under tag 1 and FbInvites under
 * tag 2.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class GetFacebookInvitesSuccess : Message
{
  public override int Id
  {
    get { return 1707353858; }
  }

  public override string Name
  {
    get { return "GetFacebookInvitesSuccess"; }
  }

  #region Fields

  /// <summary>
  /// Both lists are null on a fresh instance, Default included, until a sender assigns them.
  /// </summary>
  [ProtoMember(1)]
  public List<string> FbInvitesAccepted {get;set;}
  [ProtoMember(2)]
  public List<string> FbInvites {get;set;}

  #endregion Fields

  #region Static Fields
  public static readonly GetFacebookInvitesSuccess Default = new GetFacebookInvitesSuccess ();

  #endregion Static Fields
}
}
