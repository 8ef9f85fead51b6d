/*
 * Success message carrying a single TimeSpan, RevengeRequestTime, under tag 1, which Default
 * leaves at TimeSpan.Zero; the Id and Name are constant.
 */
using System;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
[ProtoContract]
public class PvpAskRevengeSuccess : Message
{
  public override int Id
  {
    get { return 431138572; }
  }

  public override string Name
  {
    get { return "PvpAskRevengeSuccess"; }
  }

  #region Fields

  /// <summary>
  ///Final time when revenge is impossible
  /// </summary>
  [ProtoMember(1)]
  public TimeSpan RevengeRequestTime {get;set;}


  #endregion Fields

  #region Static Fields
  public static readonly PvpAskRevengeSuccess Default = new PvpAskRevengeSuccess ();

  #endregion Static Fields
}
}
