namespace Motor.Shared.Enums
{
	/// <summary>
	/// Effect kinds carry implicit ordinal values, so adding entries anywhere but the end renumbers
	/// everything after them.
	/// </summary>
	public enum EffectType
	{
		Attack,
		ReduceAttack,
		Damage,
		Healthpoints,
		Command,
		Move,
		Protection,
		Deflect,
		Freeze,
		GiveMana,
		ReduceMana,
		ChangeManaCost,
		RemoveStones,
		DrawCard,
		AddSkillPositive,
		AddSkillNegative,
		Silence,
		SkillSilence,
		CreateSpellCard,
		CreateUnitCard,
		ClanBossDamage,
		ClanBossCommand,
        IncrementalAttack,
		CreateSpellCardBoss,
        PlayBossAnimation,
		// Kinds that some client lists name; the client builds no effect of these kinds.
		ChampionModifier, ChampionDodgeModifier, ChampionRangedDamageModifier, ControlledDamage, Pacify,
		Frostbite, RandomCast, ZooStrengh, RandomEmotion, ChampionController, AddEmojiAnimation, BodyPoint,
		Awake, Deblock, Stun, AlphaMale, RemtimeOnTurn, RemainingExists,
		ExtraHpAmount, DebuffHpAmount, ExtraAtkAmount, BuffHpAmount, BuffAtkAmount, Stone, Sting, Block,
		DoDamageAddSkill, GetDamageAddSkill,
		// Other names the client uses for the same kinds; they share the values above.
		AtkBonus = Attack,
		ReduceAtk = ReduceAttack,
		IncrementalAtkBonus = IncrementalAttack,
		Dmg = Damage,
		Hp = Healthpoints,
		RemoveStonesFromBound = RemoveStones,
		PlayBossUnitAnimation = PlayBossAnimation,
		AddSkillPositiveId = AddSkillPositive,
		AddSkillNegativeId = AddSkillNegative,
	}
}
