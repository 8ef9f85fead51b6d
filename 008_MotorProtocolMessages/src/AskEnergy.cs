/*
 * Request message carrying a list of character ObjectIds under protobuf tag 1, plus a constant Id
 * and Name that override those declared by Message.
 */
using System.Collections.Generic;
using Motor.Shared;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class AskEnergy : Message
{
  public override int Id
  {
    get { return 2112872629; }
  }

  public override string Name
  {
    get { return "AskEnergy"; }
  }

  #region Fields

  [ProtoMember(1)]
  public List<ObjectId> CharacterIds {get;set;}

  #endregion Fields

  #region Static Fields
  public static readonly AskEnergy Default = new AskEnergy ();

  #endregion Static Fields
}
}
