/*
 * Declares the clan and chat message classes, serialized with protobuf-net, grouped by region.
 * Most groups pair a request with Success, Fail and Notification classes. Each class reports a
 * fixed integer through Id and its own class name through Name. Only members tagged with
 * ProtoMember travel in the serialized body. Each Fail class carries a nested FailedReason enum
 * and one preset static instance per reason, beside a Default instance built with the
 * parameterless constructor.
 */
namespace Motor.Protocol.Messages
{
    #region Join

    /// <summary>
    /// Success reply for the Join group; unlike most Success classes here it carries a payload, the
    /// ClanId.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class JoinClanSuccess : Message
    {
        /// <summary>
        /// Id is a hard-coded constant rather than a value derived from Name. It has no ProtoMember
        /// tag, so it is not written into the serialized body.
        /// </summary>
        public override int Id
        {
            get { return 1925491211; }
        }

        /// <summary>
        /// Name returns the class name as a literal string, so renaming the class does not change
        /// it. Like Id, it is not a serialized field.
        /// </summary>
        public override string Name
        {
            get { return "JoinClanSuccess"; }
        }

        /// <summary>
        /// Tag 1 is the protobuf field number on the wire. Renaming the property keeps
        /// compatibility, but changing the number breaks reading by any peer that still uses the
        /// old number.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public Motor.Shared.ObjectId ClanId { get; set; }

        /// <summary>
        /// The 'new' modifier lets this static field sit beside any inherited member of the same
        /// name. Static fields are not virtual, so JoinClanFail.Default and Message.Default resolve
        /// by the type named at the call site, not by the runtime object.
        /// </summary>
        public new static readonly JoinClanSuccess Default = new JoinClanSuccess();
    }

    /// <summary>
    /// Failure reply for the Join group. The outcome is only the Reason enum, and the static
    /// presets below cover each named reason.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class JoinClanFail : Message
    {
        public override int Id
        {
            get { return 294524064; }
        }

        public override string Name
        {
            get { return "JoinClanFail"; }
        }

        /// <summary>
        /// The members have no explicit values, so they number from 0 in declaration order. Here
        /// AlreadyInClan is 0 and RequestDuplication is 7. protobuf-net writes the integer, so
        /// inserting or reordering members changes what existing peers decode.
        /// </summary>
        public enum FailedReason
        {
            /// <summary>
            /// As the 0 member, AlreadyInClan is also what an unset Reason holds. A freshly
            /// constructed JoinClanFail reports this reason until Reason is assigned.
            /// </summary>
            AlreadyInClan,
            ClanNotFound,
            ClosedClan,
            LevelRequired,
            NoFreePlace,
            AlreadyJoined,
            StillRejected,
            RequestDuplication
        }

        /// <summary>
        /// Serialized under tag 1 as the enum's integer value. A number with no named member, such
        /// as 8, can still be stored, because C# enums do not restrict their values.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public FailedReason Reason { get; set; }

        /// <summary>
        /// Built without setting Reason, so Default.Reason equals FailedReason.AlreadyInClan (0).
        /// In field content, Default and the AlreadyInClan preset are the same.
        /// </summary>
        public new static readonly JoinClanFail Default = new JoinClanFail();

        /// <summary>
        /// Each preset is one shared instance per reason. Reason has a public setter, so assigning
        /// it on a preset changes the value every later user of that field reads.
        /// </summary>
        public new static readonly JoinClanFail AlreadyInClan = new JoinClanFail
        {
            Reason = FailedReason.AlreadyInClan,
        };

        public new static readonly JoinClanFail ClanNotFound = new JoinClanFail
        {
            Reason = FailedReason.ClanNotFound,
        };

        public new static readonly JoinClanFail ClosedClan = new JoinClanFail
        {
            Reason = FailedReason.ClosedClan,
        };

        public new static readonly JoinClanFail LevelRequired = new JoinClanFail
        {
            Reason = FailedReason.LevelRequired,
        };

        public new static readonly JoinClanFail NoFreePlace = new JoinClanFail
        {
            Reason = FailedReason.NoFreePlace,
        };

        public new static readonly JoinClanFail AlreadyJoined = new JoinClanFail
        {
            Reason = FailedReason.AlreadyJoined,
        };

        public new static readonly JoinClanFail StillRejected = new JoinClanFail
        {
            Reason = FailedReason.StillRejected,
        };

        /// <summary>
        /// The last preset mirrors the last enum member. A new FailedReason member gets no preset
        /// unless one is added here.
        /// </summary>
        public new static readonly JoinClanFail RequestDuplication = new JoinClanFail
        {
            Reason = FailedReason.RequestDuplication,
        };
    }

    /// <summary>
    /// Has no ProtoMember fields, so its serialized body is empty. Receiving it conveys only which
    /// message type arrived.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class JoinClanNotification : Message
    {
        public override int Id
        {
            get { return 1656847360; }
        }

        public override string Name
        {
            get { return "JoinClanNotification"; }
        }

        public new static readonly JoinClanNotification Default = new JoinClanNotification();
    }

    #endregion

    #region Leave

    /// <summary>
    /// Leave request with no fields. Only the message type carries meaning, so there is nothing to
    /// validate in the body.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class LeaveClan : Message
    {
        public override int Id
        {
            get { return 854927239; }
        }

        public override string Name
        {
            get { return "LeaveClan"; }
        }

        public new static readonly LeaveClan Default = new LeaveClan();
    }

    /// <summary>
    /// Success reply for Leave, with no fields and so an empty serialized body.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class LeaveClanSuccess : Message
    {
        public override int Id
        {
            get { return 929206293; }
        }

        public override string Name
        {
            get { return "LeaveClanSuccess"; }
        }

        public new static readonly LeaveClanSuccess Default = new LeaveClanSuccess();
    }

    /// <summary>
    /// Failure reply for Leave, with two possible reasons.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class LeaveClanFail : Message
    {
        public override int Id
        {
            get { return 1459843916; }
        }

        public override string Name
        {
            get { return "LeaveClanFail"; }
        }

        /// <summary>
        /// NotInClan is 0 and NoRights is 1. These numbers are independent of the same-named
        /// members in the other Fail enums, which are separate nested types.
        /// </summary>
        public enum FailedReason
        {
            NotInClan,
            NoRights
        }

        [ProtoBuf.ProtoMember(1)]
        public FailedReason Reason { get; set; }

        /// <summary>
        /// Reason is left unset, so it is 0. Default therefore reads the same as the NotInClan
        /// preset.
        /// </summary>
        public new static readonly LeaveClanFail Default = new LeaveClanFail();

        public new static readonly LeaveClanFail NotInClan = new LeaveClanFail
        {
            Reason = FailedReason.NotInClan,
        };

        public new static readonly LeaveClanFail NoRights = new LeaveClanFail
        {
            Reason = FailedReason.NoRights,
        };
    }

    /// <summary>
    /// Leave notification whose single field identifies a member. The member is named by ObjectId,
    /// not by the ClanId used in the Join and Accept messages.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class LeaveClanNotification : Message
    {
        public override int Id
        {
            get { return 408601033; }
        }

        public override string Name
        {
            get { return "LeaveClanNotification"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public Motor.Shared.ObjectId MemberId { get; set; }

        public new static readonly LeaveClanNotification Default = new LeaveClanNotification();
    }

    #endregion

    #region Accept

    /// <summary>
    /// Accept request. It names a join request by ObjectId under tag 1 rather than naming a
    /// character.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class AcceptJoinClan : Message
    {
        public override int Id
        {
            get { return 603895670; }
        }

        public override string Name
        {
            get { return "AcceptJoinClan"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public Motor.Shared.ObjectId RequestId { get; set; }

        public new static readonly AcceptJoinClan Default = new AcceptJoinClan();
    }

    /// <summary>
    /// Success reply for Accept, with no fields.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class AcceptJoinClanSuccess : Message
    {
        public override int Id
        {
            get { return 1157256358; }
        }

        public override string Name
        {
            get { return "AcceptJoinClanSuccess"; }
        }

        public new static readonly AcceptJoinClanSuccess Default = new AcceptJoinClanSuccess();
    }

    /// <summary>
    /// Failure reply for Accept, with five reasons.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class AcceptJoinClanFail : Message
    {
        public override int Id
        {
            get { return 1551406648; }
        }

        public override string Name
        {
            get { return "AcceptJoinClanFail"; }
        }

        /// <summary>
        /// The numbering differs from JoinClanFail even for shared names. AlreadyJoined is 3 here
        /// but 5 in JoinClanFail.FailedReason, so casting one enum's integer to the other misreads
        /// it. NoFreePlace is 4 in both, only by position.
        /// </summary>
        public enum FailedReason
        {
            NotInClan,
            NoRights,
            RequestNotFound,
            AlreadyJoined,
            NoFreePlace
        }

        [ProtoBuf.ProtoMember(1)]
        public FailedReason Reason { get; set; }

        /// <summary>
        /// Reason stays at 0, so Default matches the NotInClan preset.
        /// </summary>
        public new static readonly AcceptJoinClanFail Default = new AcceptJoinClanFail();

        public new static readonly AcceptJoinClanFail NotInClan = new AcceptJoinClanFail
        {
            Reason = FailedReason.NotInClan,
        };

        public new static readonly AcceptJoinClanFail NoRights = new AcceptJoinClanFail
        {
            Reason = FailedReason.NoRights,
        };

        public new static readonly AcceptJoinClanFail RequestNotFound = new AcceptJoinClanFail
        {
            Reason = FailedReason.RequestNotFound,
        };

        public new static readonly AcceptJoinClanFail AlreadyJoined = new AcceptJoinClanFail
        {
            Reason = FailedReason.AlreadyJoined,
        };

        public new static readonly AcceptJoinClanFail NoFreePlace = new AcceptJoinClanFail
        {
            Reason = FailedReason.NoFreePlace,
        };
    }

    /// <summary>
    /// Accept notification, carrying a ClanId under tag 1.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class AcceptJoinClanNotification : Message
    {
        public override int Id
        {
            get { return 2057681235; }
        }

        public override string Name
        {
            get { return "AcceptJoinClanNotification"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public Motor.Shared.ObjectId ClanId { get; set; }

        public new static readonly AcceptJoinClanNotification Default = new AcceptJoinClanNotification();
    }

    #endregion

    #region Reject

    /// <summary>
    /// Reject request, shaped like AcceptJoinClan: a single RequestId under tag 1.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class RejectJoinClan : Message
    {
        public override int Id
        {
            get { return 945620562; }
        }

        public override string Name
        {
            get { return "RejectJoinClan"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public Motor.Shared.ObjectId RequestId { get; set; }

        public new static readonly RejectJoinClan Default = new RejectJoinClan();
    }

    /// <summary>
    /// Success reply for Reject, with no fields.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class RejectJoinClanSuccess : Message
    {
        public override int Id
        {
            get { return 1666476468; }
        }

        public override string Name
        {
            get { return "RejectJoinClanSuccess"; }
        }

        public new static readonly RejectJoinClanSuccess Default = new RejectJoinClanSuccess();
    }

    /// <summary>
    /// Failure reply for Reject, with three reasons.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class RejectJoinClanFail : Message
    {
        public override int Id
        {
            get { return 1424958063; }
        }

        public override string Name
        {
            get { return "RejectJoinClanFail"; }
        }

        /// <summary>
        /// The first three members match AcceptJoinClanFail's first three in name and number
        /// (NotInClan 0, NoRights 1, RequestNotFound 2). The types are still distinct and are not
        /// interchangeable without a cast.
        /// </summary>
        public enum FailedReason
        {
            NotInClan,
            NoRights,
            RequestNotFound
        }

        [ProtoBuf.ProtoMember(1)]
        public FailedReason Reason { get; set; }

        public new static readonly RejectJoinClanFail Default = new RejectJoinClanFail();

        public new static readonly RejectJoinClanFail NotInClan = new RejectJoinClanFail
        {
            Reason = FailedReason.NotInClan,
        };

        public new static readonly RejectJoinClanFail NoRights = new RejectJoinClanFail
        {
            Reason = FailedReason.NoRights,
        };

        public new static readonly RejectJoinClanFail RequestNotFound = new RejectJoinClanFail
        {
            Reason = FailedReason.RequestNotFound,
        };
    }

    /// <summary>
    /// Reject notification, carrying a ClanId under tag 1, in the same layout as
    /// AcceptJoinClanNotification.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class RejectJoinClanNotification : Message
    {
        public override int Id
        {
            get { return 346748303; }
        }

        public override string Name
        {
            get { return "RejectJoinClanNotification"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public Motor.Shared.ObjectId ClanId { get; set; }

        public new static readonly RejectJoinClanNotification Default = new RejectJoinClanNotification();
    }

    #endregion

    #region Promote

    /// <summary>
    /// Promote request with two fields, the target CharacterId under tag 1 and the requested Rights
    /// under tag 2.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class PromoteClanMember : Message
    {
        public override int Id
        {
            get { return 1657419134; }
        }

        public override string Name
        {
            get { return "PromoteClanMember"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public Motor.Shared.ObjectId CharacterId { get; set; }

        /// <summary>
        /// Tag 2 must stay distinct from tag 1 in this class. Two members sharing a tag number
        /// would collide in the protobuf-net contract.
        /// </summary>
        [ProtoBuf.ProtoMember(2)]
        public Shared.Enums.ClanRights Rights { get; set; }

        public new static readonly PromoteClanMember Default = new PromoteClanMember();
    }

    /// <summary>
    /// Success reply for Promote, with no fields.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class PromoteClanMemberSuccess : Message
    {
        public override int Id
        {
            get { return 1097517400; }
        }

        public override string Name
        {
            get { return "PromoteClanMemberSuccess"; }
        }

        public new static readonly PromoteClanMemberSuccess Default = new PromoteClanMemberSuccess();
    }

    /// <summary>
    /// Failure reply for Promote, with four reasons.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class PromoteClanMemberFail : Message
    {
        public override int Id
        {
            get { return 120990308; }
        }

        public override string Name
        {
            get { return "PromoteClanMemberFail"; }
        }

        /// <summary>
        /// SelfPromote is 0 here, so an unset Reason and the Default instance both read as
        /// SelfPromote. NotInClan is 1, unlike the 0 it has in the Leave, Accept and Reject enums.
        /// </summary>
        public enum FailedReason
        {
            SelfPromote,
            NotInClan,
            MemberNotFound,
            NoRights
        }

        [ProtoBuf.ProtoMember(1)]
        public FailedReason Reason { get; set; }

        /// <summary>
        /// Reason is not assigned, so Default carries SelfPromote (0).
        /// </summary>
        public new static readonly PromoteClanMemberFail Default = new PromoteClanMemberFail();

        public new static readonly PromoteClanMemberFail SelfPromote = new PromoteClanMemberFail
        {
            Reason = FailedReason.SelfPromote,
        };

        public new static readonly PromoteClanMemberFail NotInClan = new PromoteClanMemberFail
        {
            Reason = FailedReason.NotInClan,
        };

        public new static readonly PromoteClanMemberFail MemberNotFound = new PromoteClanMemberFail
        {
            Reason = FailedReason.MemberNotFound,
        };

        public new static readonly PromoteClanMemberFail NoRights = new PromoteClanMemberFail
        {
            Reason = FailedReason.NoRights,
        };
    }

    /// <summary>
    /// Promote notification. It carries only the new Rights under tag 1 and no CharacterId, so the
    /// message does not say which member was promoted.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class PromoteClanMemberNotification : Message
    {
        public override int Id
        {
            get { return 559325052; }
        }

        public override string Name
        {
            get { return "PromoteClanMemberNotification"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public Shared.Enums.ClanRights Rights { get; set; }

        public new static readonly PromoteClanMemberNotification Default = new PromoteClanMemberNotification();
    }

    #endregion

    #region Kick

    /// <summary>
    /// Kick request, naming the target by CharacterId under tag 1.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class KickClanMember : Message
    {
        public override int Id
        {
            get { return 27902291; }
        }

        public override string Name
        {
            get { return "KickClanMember"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public Motor.Shared.ObjectId CharacterId { get; set; }

        public new static readonly KickClanMember Default = new KickClanMember();
    }

    /// <summary>
    /// Success reply for Kick, with no fields.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class KickClanMemberSuccess : Message
    {
        public override int Id
        {
            get { return 1404143529; }
        }

        public override string Name
        {
            get { return "KickClanMemberSuccess"; }
        }

        public new static readonly KickClanMemberSuccess Default = new KickClanMemberSuccess();
    }

    /// <summary>
    /// Failure reply for Kick, with five reasons.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class KickClanMemberFail : Message
    {
        public override int Id
        {
            get { return 2027159717; }
        }

        public override string Name
        {
            get { return "KickClanMemberFail"; }
        }

        /// <summary>
        /// Numbered SelfKick 0 through ClanBossAttack 4. The first four follow the same order as
        /// PromoteClanMemberFail, and ClanBossAttack is the added fifth.
        /// </summary>
        public enum FailedReason
        {
            SelfKick,
            NotInClan,
            MemberNotFound,
            NoRights,
            ClanBossAttack
        }

        [ProtoBuf.ProtoMember(1)]
        public FailedReason Reason { get; set; }

        /// <summary>
        /// Reason is unset, so Default reads as SelfKick (0).
        /// </summary>
        public new static readonly KickClanMemberFail Default = new KickClanMemberFail();

        public new static readonly KickClanMemberFail SelfKick = new KickClanMemberFail
        {
            Reason = FailedReason.SelfKick,
        };

        public new static readonly KickClanMemberFail NotInClan = new KickClanMemberFail
        {
            Reason = FailedReason.NotInClan,
        };

        public new static readonly KickClanMemberFail MemberNotFound = new KickClanMemberFail
        {
            Reason = FailedReason.MemberNotFound,
        };

        public new static readonly KickClanMemberFail NoRights = new KickClanMemberFail
        {
            Reason = FailedReason.NoRights,
        };

        public new static readonly KickClanMemberFail ClanBossAttack = new KickClanMemberFail
        {
            Reason = FailedReason.ClanBossAttack,
        };
    }

    /// <summary>
    /// Kick notification with no fields, so its body is empty.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class KickClanMemberNotification : Message
    {
        public override int Id
        {
            get { return 579905314; }
        }

        public override string Name
        {
            get { return "KickClanMemberNotification"; }
        }

        public new static readonly KickClanMemberNotification Default = new KickClanMemberNotification();
    }

    #endregion

    #region Artifact Requests

    /// <summary>
    /// Artifact request. It names the artifact by a plain int, not an ObjectId, so an unset
    /// ArtifactId is 0.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class AskClanArtifact : Message
    {
        public override int Id
        {
            get { return 785822896; }
        }

        public override string Name
        {
            get { return "AskClanArtifact"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public int ArtifactId { get; set; }

        public new static readonly AskClanArtifact Default = new AskClanArtifact();
    }

    /// <summary>
    /// Success reply for the artifact request, with no fields.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class AskClanArtifactSuccess : Message
    {
        public override int Id
        {
            get { return 238889982; }
        }

        public override string Name
        {
            get { return "AskClanArtifactSuccess"; }
        }

        public new static readonly AskClanArtifactSuccess Default = new AskClanArtifactSuccess();
    }

    /// <summary>
    /// Failure reply for the artifact request, with four reasons.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class AskClanArtifactFail : Message
    {
        public override int Id
        {
            get { return 1379059726; }
        }

        public override string Name
        {
            get { return "AskClanArtifactFail"; }
        }

        /// <summary>
        /// Numbered NotInClan 0, ArtifactNotFound 1, ArtifactCantBeAsked 2 and RequestsExceed 3.
        /// </summary>
        public enum FailedReason
        {
            NotInClan,
            ArtifactNotFound,
            ArtifactCantBeAsked,
            RequestsExceed
        }

        [ProtoBuf.ProtoMember(1)]
        public FailedReason Reason { get; set; }

        /// <summary>
        /// Default keeps Reason at 0 and so matches the NotInClan preset.
        /// </summary>
        public new static readonly AskClanArtifactFail Default = new AskClanArtifactFail();

        public new static readonly AskClanArtifactFail NotInClan = new AskClanArtifactFail
        {
            Reason = FailedReason.NotInClan,
        };

        public new static readonly AskClanArtifactFail ArtifactNotFound = new AskClanArtifactFail
        {
            Reason = FailedReason.ArtifactNotFound,
        };

        public new static readonly AskClanArtifactFail ArtifactCantBeAsked = new AskClanArtifactFail
        {
            Reason = FailedReason.ArtifactCantBeAsked,
        };

        public new static readonly AskClanArtifactFail RequestsExceed = new AskClanArtifactFail
        {
            Reason = FailedReason.RequestsExceed,
        };
    }

    /// <summary>
    /// Artifact-request notification, carrying an ArtifactRequestInfo under tag 1. It shares that
    /// field type with VoteForClanArtifactNotification.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class AskClanArtifactNotification : Message
    {
        public override int Id
        {
            get { return 939312621; }
        }

        public override string Name
        {
            get { return "AskClanArtifactNotification"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public ArtifactRequestInfo Request { get; set; }

        public new static readonly AskClanArtifactNotification Default = new AskClanArtifactNotification();
    }

    #endregion

    #region Vote for artifact requests

    /// <summary>
    /// Vote request, naming an artifact request by ObjectId under tag 1.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class VoteForClanArtifact : Message
    {
        public override int Id
        {
            get { return 1533440243; }
        }

        public override string Name
        {
            get { return "VoteForClanArtifact"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public Motor.Shared.ObjectId RequestId { get; set; }

        public new static readonly VoteForClanArtifact Default = new VoteForClanArtifact();
    }

    /// <summary>
    /// Success reply for the vote, with no fields.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class VoteForClanArtifactSuccess : Message
    {
        public override int Id
        {
            get { return 205907682; }
        }

        public override string Name
        {
            get { return "VoteForClanArtifactSuccess"; }
        }

        public new static readonly VoteForClanArtifactSuccess Default = new VoteForClanArtifactSuccess();
    }

    /// <summary>
    /// Failure reply for the vote, with six reasons.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class VoteForClanArtifactFail : Message
    {
        public override int Id
        {
            get { return 128588785; }
        }

        public override string Name
        {
            get { return "VoteForClanArtifactFail"; }
        }

        /// <summary>
        /// Numbered 0 to 5 in declaration order, so NotInClan is 0 and CantSelfVote is 5.
        /// </summary>
        public enum FailedReason
        {
            NotInClan,
            RequestNotFound,
            RequestVotesExceed,
            MaxVotesExceed,
            VoteDuplication,
            CantSelfVote
        }

        [ProtoBuf.ProtoMember(1)]
        public FailedReason Reason { get; set; }

        /// <summary>
        /// Reason is never set, so Default carries NotInClan (0).
        /// </summary>
        public new static readonly VoteForClanArtifactFail Default = new VoteForClanArtifactFail();

        public new static readonly VoteForClanArtifactFail NotInClan = new VoteForClanArtifactFail
        {
            Reason = FailedReason.NotInClan,
        };

        public new static readonly VoteForClanArtifactFail RequestNotFound = new VoteForClanArtifactFail
        {
            Reason = FailedReason.RequestNotFound,
        };

        public new static readonly VoteForClanArtifactFail RequestVotesExceed = new VoteForClanArtifactFail
        {
            Reason = FailedReason.RequestVotesExceed,
        };

        public new static readonly VoteForClanArtifactFail MaxVotesExceed = new VoteForClanArtifactFail
        {
            Reason = FailedReason.MaxVotesExceed,
        };

        public new static readonly VoteForClanArtifactFail VoteDuplication = new VoteForClanArtifactFail
        {
            Reason = FailedReason.VoteDuplication,
        };

        public new static readonly VoteForClanArtifactFail CantSelfVote = new VoteForClanArtifactFail
        {
            Reason = FailedReason.CantSelfVote,
        };
    }

    /// <summary>
    /// Vote notification, with the same single ArtifactRequestInfo field as
    /// AskClanArtifactNotification.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class VoteForClanArtifactNotification : Message
    {
        public override int Id
        {
            get { return 1734664655; }
        }

        public override string Name
        {
            get { return "VoteForClanArtifactNotification"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public ArtifactRequestInfo Request { get; set; }

        public new static readonly VoteForClanArtifactNotification Default = new VoteForClanArtifactNotification();
    }

    #endregion

    #region Open clan boss

    /// <summary>
    /// Open-boss request with two int fields, BossId under tag 1 and Evolve under tag 2. Both
    /// default to 0 when unset.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class OpenClanBoss : Message
    {
        public override int Id
        {
            get { return 541133321; }
        }

        public override string Name
        {
            get { return "OpenClanBoss"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public int BossId { get; set; }

        [ProtoBuf.ProtoMember(2)]
        public int Evolve { get; set; }

        public new static readonly OpenClanBoss Default = new OpenClanBoss();
    }

    /// <summary>
    /// Success reply for opening a boss, with no fields.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class OpenClanBossSuccess : Message
    {
        public override int Id
        {
            get { return 1591028968; }
        }

        public override string Name
        {
            get { return "OpenClanBossSuccess"; }
        }

        public new static readonly OpenClanBossSuccess Default = new OpenClanBossSuccess();
    }

    /// <summary>
    /// Failure reply for opening a boss. With eight reasons, it is tied with JoinClanFail for the
    /// largest enum here.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class OpenClanBossFail : Message
    {
        public override int Id
        {
            get { return 1006310578; }
        }

        public override string Name
        {
            get { return "OpenClanBossFail"; }
        }

        /// <summary>
        /// Numbered NotInClan 0 through NotEnoughPoints 7. UnknownBoss and UnknownEvolve are 2 and
        /// 3, following the order of BossId and Evolve in OpenClanBoss.
        /// </summary>
        public enum FailedReason
        {
            NotInClan,
            NoRights,
            UnknownBoss,
            UnknownEvolve,
            WrongOrder,
            AlreadyOpened,
            BossDidNotRefresh,
            NotEnoughPoints
        }

        [ProtoBuf.ProtoMember(1)]
        public FailedReason Reason { get; set; }

        /// <summary>
        /// Default leaves Reason at 0, so it reads the same as the NotInClan preset.
        /// </summary>
        public new static readonly OpenClanBossFail Default = new OpenClanBossFail();

        public new static readonly OpenClanBossFail NotInClan = new OpenClanBossFail
        {
            Reason = FailedReason.NotInClan,
        };

        public new static readonly OpenClanBossFail NoRights = new OpenClanBossFail
        {
            Reason = FailedReason.NoRights,
        };

        public new static readonly OpenClanBossFail UnknownBoss = new OpenClanBossFail
        {
            Reason = FailedReason.UnknownBoss,
        };

        public new static readonly OpenClanBossFail UnknownEvolve = new OpenClanBossFail
        {
            Reason = FailedReason.UnknownEvolve,
        };

        public new static readonly OpenClanBossFail WrongOrder = new OpenClanBossFail
        {
            Reason = FailedReason.WrongOrder,
        };

        public new static readonly OpenClanBossFail AlreadyOpened = new OpenClanBossFail
        {
            Reason = FailedReason.AlreadyOpened,
        };

        public new static readonly OpenClanBossFail BossDidNotRefresh = new OpenClanBossFail
        {
            Reason = FailedReason.BossDidNotRefresh,
        };

        public new static readonly OpenClanBossFail NotEnoughPoints = new OpenClanBossFail
        {
            Reason = FailedReason.NotEnoughPoints,
        };
    }

    /// <summary>
    /// Open-boss notification, carrying an ActiveClanBossInfo under tag 1. The Start and Finish
    /// notifications carry the same field type.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class OpenClanBossNotification : Message
    {
        public override int Id
        {
            get { return 95175035; }
        }

        public override string Name
        {
            get { return "OpenClanBossNotification"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public ActiveClanBossInfo ActiveBoss { get; set; }

        public new static readonly OpenClanBossNotification Default = new OpenClanBossNotification();
    }

    #endregion

    #region Start clan boss

    /// <summary>
    /// Start request. Both BossId and ChampionId are ints under tags 1 and 2, and either reads as 0
    /// when unset.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class StartClanBoss : Message
    {
        public override int Id
        {
            get { return 1034739272; }
        }

        public override string Name
        {
            get { return "StartClanBoss"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public int BossId { get; set; }

        [ProtoBuf.ProtoMember(2)]
        public int ChampionId { get; set; }

        public new static readonly StartClanBoss Default = new StartClanBoss();
    }

    /// <summary>
    /// Success reply for Start, with no fields.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class StartClanBossSuccess : Message
    {
        public override int Id
        {
            get { return 1413541678; }
        }

        public override string Name
        {
            get { return "StartClanBossSuccess"; }
        }

        public new static readonly StartClanBossSuccess Default = new StartClanBossSuccess();
    }

    /// <summary>
    /// Failure reply for Start, with five reasons.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class StartClanBossFail : Message
    {
        public override int Id
        {
            get { return 889869307; }
        }

        public override string Name
        {
            get { return "StartClanBossFail"; }
        }

        /// <summary>
        /// Numbered NotInClan 0, BossNotFound 1, ChampionNotFound 2, ChampionUsed 3 and UnderAttack
        /// 4.
        /// </summary>
        public enum FailedReason
        {
            NotInClan,
            BossNotFound,
            ChampionNotFound,
            ChampionUsed,
            UnderAttack
        }

        [ProtoBuf.ProtoMember(1)]
        public FailedReason Reason { get; set; }

        /// <summary>
        /// Reason stays 0, so Default matches the NotInClan preset.
        /// </summary>
        public new static readonly StartClanBossFail Default = new StartClanBossFail();

        public new static readonly StartClanBossFail NotInClan = new StartClanBossFail
        {
            Reason = FailedReason.NotInClan,
        };

        public new static readonly StartClanBossFail BossNotFound = new StartClanBossFail
        {
            Reason = FailedReason.BossNotFound,
        };

        public new static readonly StartClanBossFail ChampionNotFound = new StartClanBossFail
        {
            Reason = FailedReason.ChampionNotFound,
        };

        public new static readonly StartClanBossFail ChampionUsed = new StartClanBossFail
        {
            Reason = FailedReason.ChampionUsed,
        };

        public new static readonly StartClanBossFail UnderAttack = new StartClanBossFail
        {
            Reason = FailedReason.UnderAttack,
        };
    }

    /// <summary>
    /// Start notification, the same shape as OpenClanBossNotification, a single ActiveBoss under
    /// tag 1.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class StartClanBossNotification : Message
    {
        public override int Id
        {
            get { return 2022670446; }
        }

        public override string Name
        {
            get { return "StartClanBossNotification"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public ActiveClanBossInfo ActiveBoss { get; set; }

        public new static readonly StartClanBossNotification Default = new StartClanBossNotification();
    }

    #endregion

    #region Finish clan boss

    /// <summary>
    /// Finish request reporting damage as an int. The value is capped at 2,147,483,647, and a
    /// negative value still serializes, because nothing here checks the range.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class FinishClanBoss : Message
    {
        public override int Id
        {
            get { return 1268433563; }
        }

        public override string Name
        {
            get { return "FinishClanBoss"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public int GivenDamage { get; set; }

        public new static readonly FinishClanBoss Default = new FinishClanBoss();
    }

    /// <summary>
    /// Success reply for Finish. Besides JoinClanSuccess, it is the only Success class in this file
    /// with a field, a UserReward under tag 1.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class FinishClanBossSuccess : Message
    {
        public override int Id
        {
            get { return 2002611144; }
        }

        public override string Name
        {
            get { return "FinishClanBossSuccess"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public UserReward Reward { get; set; }

        public new static readonly FinishClanBossSuccess Default = new FinishClanBossSuccess();
    }

    /// <summary>
    /// Failure reply for Finish, with two reasons.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class FinishClanBossFail : Message
    {
        public override int Id
        {
            get { return 1578388404; }
        }

        public override string Name
        {
            get { return "FinishClanBossFail"; }
        }

        /// <summary>
        /// NotInClan is 0 and AttackNotStarted is 1.
        /// </summary>
        public enum FailedReason
        {
            NotInClan,
            AttackNotStarted
        }

        [ProtoBuf.ProtoMember(1)]
        public FailedReason Reason { get; set; }

        /// <summary>
        /// Default carries NotInClan (0), as no Reason is set.
        /// </summary>
        public new static readonly FinishClanBossFail Default = new FinishClanBossFail();

        public new static readonly FinishClanBossFail NotInClan = new FinishClanBossFail
        {
            Reason = FailedReason.NotInClan,
        };

        public new static readonly FinishClanBossFail AttackNotStarted = new FinishClanBossFail
        {
            Reason = FailedReason.AttackNotStarted,
        };
    }

    /// <summary>
    /// Finish notification, again a single ActiveClanBossInfo under tag 1.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class FinishClanBossNotification : Message
    {
        public override int Id
        {
            get { return 317286748; }
        }

        public override string Name
        {
            get { return "FinishClanBossNotification"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public ActiveClanBossInfo ActiveBoss { get; set; }

        public new static readonly FinishClanBossNotification Default = new FinishClanBossNotification();
    }

    #endregion

    #region Chat

    #region Join

    /// <summary>
    /// Chat join request, carrying a CharacterId under tag 1. It is named separately from the clan
    /// Join messages above.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class JoinChat : Message
    {
        public override int Id
        {
            get { return 51740223; }
        }

        public override string Name
        {
            get { return "JoinChat"; }
        }

        [ProtoBuf.ProtoMember(1)]
        public Motor.Shared.ObjectId CharacterId { get; set; }

        public new static readonly JoinChat Default = new JoinChat();
    }

    /// <summary>
    /// Success reply for joining chat, with no fields.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class JoinChatSuccess : Message
    {
        public override int Id
        {
            get { return 1315611425; }
        }

        public override string Name
        {
            get { return "JoinChatSuccess"; }
        }

        public new static readonly JoinChatSuccess Default = new JoinChatSuccess();
    }

    /// <summary>
    /// Failure reply for joining chat. It has no static presets, only Default.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class JoinChatFail : Message
    {
        public override int Id
        {
            get { return 1598525899; }
        }

        public override string Name
        {
            get { return "JoinChatFail"; }
        }

        /// <summary>
        /// The enum declares no members, so a default Reason is 0 with no name. Any other value can
        /// only come from a cast or from deserialization.
        /// </summary>
        public enum FailedReason
        {
        }

        /// <summary>
        /// Still serialized under tag 1 as an integer. With no named members, ToString on the value
        /// gives its number.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public FailedReason Reason { get; set; }

        /// <summary>
        /// Default's Reason is 0, which has no named member in this enum.
        /// </summary>
        public new static readonly JoinChatFail Default = new JoinChatFail();
    }

    #endregion

    #region Enter clan chat

    /// <summary>
    /// No fields, so only its message type is sent. It ends the chat region.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class EnterClanChat : Message
    {
        public override int Id
        {
            get { return 1932647066; }
        }

        public override string Name
        {
            get { return "EnterClanChat"; }
        }

        public new static readonly EnterClanChat Default = new EnterClanChat();
    }

    #endregion

    #endregion

}
