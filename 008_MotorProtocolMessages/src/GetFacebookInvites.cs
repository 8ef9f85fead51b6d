/*
 * Request with no serialized fields, recognised only by the constant Id and Name it overrides from
 * Message.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class GetFacebookInvites : Message
{
  public override int Id
  {
    get { return 415311512; }
  }

  public override string Name
  {
    get { return "GetFacebookInvites"; }
  }

  #region Static Fields
  public static readonly GetFacebookInvites Default = new GetFacebookInvites ();

  #endregion Static Fields
}
}
