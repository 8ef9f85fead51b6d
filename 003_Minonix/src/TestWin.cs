/*
 * Test harness: Start builds one battle reward holding two identical new units and random coins,
 * champion XP and energy; pressing A activates the end window then shows that reward, and Space
 * hides it.
 */
using Minonix.Client.Battle;
using Minonix.Client.Battle.Popups;
using Minonix.Common;
using Minonix.Common.Models;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TestWin : MonoBehaviour
{
	public EndWindow _endWindow;

	private BattleReward _battleReward;

	private void Start()
	{
		List<UnitAddedResult> newUnits = new List<UnitAddedResult>();
		UnitAddedResult item = new UnitAddedResult
		{
			Dust = 0,
			Unit = new UserUnit
			{
				Atk = 1,
				BaseId = 89,
				Evolve = 1,
				Hp = 10,
				Id = string.Empty,
				Level = 5,
				Rvv = 2
			}
		};
		newUnits.Add(item);
		UnitAddedResult item2 = new UnitAddedResult
		{
			Dust = 0,
			Unit = new UserUnit
			{
				Atk = 1,
				BaseId = 89,
				Evolve = 1,
				Hp = 10,
				Id = string.Empty,
				Level = 5,
				Rvv = 2
			}
		};
		newUnits.Add(item2);
		// Unity's integer Random.Range excludes the upper bound, so coins and XP fall in 100 to
		// 999 and energy in 1 to 9.
		_battleReward = new BattleReward
		{
			NewUnits = newUnits,
			Coins = UnityEngine.Random.Range(100, 1000),
			ChampionXP = UnityEngine.Random.Range(100, 1000),
			Energy = UnityEngine.Random.Range(1, 10),
			IsWon = true
		};
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.A))
		{
			this._endWindow.gameObject.SetActive(true);
			this._endWindow.Show(this._battleReward);
		}
		if (Input.GetKeyDown(KeyCode.Space))
		{
			this._endWindow.Hide();
		}
	}
}
