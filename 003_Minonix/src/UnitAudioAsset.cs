using UnityEngine;

/// <summary>
/// Per-unit sound descriptors set in the inspector. The headers mark which fields apply to
/// guardians, heroes or both. Getters return the serialized values as stored.
/// </summary>
public class UnitAudioAsset : ScriptableObject
{
	[Header("For Guardians Only")]
	[SerializeField]
	protected UnitAudioDesc _attackDesc;

	[Header("For Guardians & Heroes")]
	[SerializeField]
	protected UnitAudioDesc _hitDesc;

	[SerializeField]
	protected UnitAudioDesc _deathDesc;

	[SerializeField]
	protected UnitAudioDesc _idleSpecialDesc;

	[Header("For Heroes Only")]
	[SerializeField]
	protected UnitAudioDesc _cast1Desc;

	[SerializeField]
	protected UnitAudioDesc _cast2Desc;

	public UnitAudioDesc AttackDesc
	{
		get
		{
			return _attackDesc;
		}
	}

	public UnitAudioDesc HitDesc
	{
		get
		{
			return _hitDesc;
		}
	}

	public UnitAudioDesc DeathDesc
	{
		get
		{
			return this._deathDesc;
		}
	}

	public UnitAudioDesc IdleSpecialDesc
	{
		get
		{
			return this._idleSpecialDesc;
		}
	}

	public UnitAudioDesc Cast1Desc
	{
		get
		{
			return this._cast1Desc;
		}
	}

	public UnitAudioDesc Cast2Desc
	{
		get
		{
			return this._cast2Desc;
		}
	}
}
