/*
 * Each test starts from Support.Fresh, sets fields of PlayRecord.Instance or moves SafetyTimer
 * directly, then drives the code either through frames (Engine.Wait on a RecoveryTimeCounter) or
 * through direct calls, and checks the record. Time away is simulated by moving SafetyTimer back
 * with a negative AddMinutes instead of waiting. Engine.Reset between steps stands for a restart,
 * so a value read back after it must have been stored outside the instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

// Rules the scenes rest on, through PlayRecord as the game calls it.
public class PlayRecordTests
{
	// Home's star panel counter, which calls OnStarRecovered every frame.
	static void RunRecoveryCounter()
	{
		// The counter's event is assigned before the wait so that the counter has one to invoke
		// while the frames run.
		RecoveryTimeCounter counter = new GameObject("Star Panel").AddComponent<RecoveryTimeCounter>();
		counter.OnNumOfStarsUpdated = new UnityEvent();
		Engine.Wait(0.2f);
	}

	/// <summary>
	/// Ids run from 1 to count, each lure with the same skill level; a count of 0 gives an empty
	/// array.
	/// </summary>
	static PlayerLure[] Lures(int count, int skillLevel)
	{
		var lures = new List<PlayerLure>();
		for (int id = 1; id <= count; id++) {
			lures.Add(new PlayerLure() { lureId = id, skillLevel = skillLevel });
		}
		return lures.ToArray();
	}

	// Star recovery

	[Fact]
	public void OneStarPerFiveMinutesAndTheSurplusMinutesCarryOver()
	{
		Support.Fresh();
		PlayRecord.Instance.playerProf.energies = 3;
		// 12 minutes at 3 energies: 12 / 5 gives 2 stars, and 12 - 10 leaves 2 minutes on the
		// timer, the two values asserted below.
		SafetyTimer.Instance.AddMinutes(-12);
		RunRecoveryCounter();
		Assert.Equal(2, PlayRecord.Instance.recoveredStars);
		Assert.Equal(2, (int)SafetyTimer.Instance.GetElapsedTime().TotalMinutes);
	}

	[Fact]
	public void RecoveryStopsAtTenStarsCountingEnergies()
	{
		Support.Fresh();
		PlayRecord record = PlayRecord.Instance;
		record.playerProf.energies = 7;
		record.SaveRecoveredStars(1);
		// With 7 energies and 1 star already recovered, 60 minutes would give 12 more, but the cap
		// of ten leaves room for 2, so the count becomes 1 + 2 = 3.
		SafetyTimer.Instance.AddMinutes(-60);
		RunRecoveryCounter();
		Assert.Equal(3, record.recoveredStars);
	}

	[Fact]
	public void RecoveredStarsAreKeptLocallyUntilTheServerTakesThem()
	{
		Support.Fresh();
		PlayRecord.Instance.SaveRecoveredStars(4);
		// The count of 4 comes back through LoadRecoveredStars on a new instance, so it is kept in
		// local storage.
		Engine.Reset();
		PlayRecord record = PlayRecord.Instance;
		record.LoadRecoveredStars();
		Assert.Equal(4, record.recoveredStars);

		record.ResetRecoveredStarsContext(false);
		record.LoadRecoveredStars();
		Assert.Equal(0, record.recoveredStars);
	}

	[Fact]
	public void FullStarsRestartTheRecoveryTimer()
	{
		Support.Fresh();
		SafetyTimer.Instance.AddMinutes(-3);
		PlayRecord.Instance.ResetRecoveredStarsContext(true);
		Assert.Equal(0, (int)SafetyTimer.Instance.GetElapsedTime().TotalMinutes);
	}

	// Information hiding ("don't show again")

	[Fact]
	public void HiddenInformationsStayHiddenAfterARestart()
	{
		Support.Fresh();
		PlayRecord record = PlayRecord.Instance;
		record.StoreInformations(new ServiceInformation[] { new ServiceInformation() { uid = 1 }, new ServiceInformation() { uid = 11 } });
		record.HideInformation(1);
		Assert.True(record.HasInformations());

		// After the reset the hidden state is read on a new instance; uid 11 shares its first
		// digit with 1 and must still count as not hidden.
		Engine.Reset();
		Assert.True(PlayRecord.Instance.IsHiddenInformation(1));
		Assert.False(PlayRecord.Instance.IsHiddenInformation(11));
	}

	[Fact]
	public void NoInformationsWhenAllAreHidden()
	{
		Support.Fresh();
		PlayRecord record = PlayRecord.Instance;
		record.StoreInformations(new ServiceInformation[] { new ServiceInformation() { uid = 1 }, new ServiceInformation() { uid = 2 } });
		record.HideInformation(1);
		record.HideInformation(2);
		Assert.False(record.HasInformations());
	}

	// Lures

	[Fact]
	public void ReflectPlayerLurePicksTheCurrentLure()
	{
		Support.Fresh();
		PlayRecord record = PlayRecord.Instance;
		record.playerProf.lureId = 3;
		record.lures = Lures(4, 1);
		record.ReflectPlayerLure();
		Assert.Equal(3, record.playerLure.lureId);

		// With no lures the current lure becomes null rather than staying the one found before.
		record.lures = new PlayerLure[0];
		record.ReflectPlayerLure();
		Assert.Null(record.playerLure);
	}

	[Fact]
	public void GachaClosesOnlyWhenAllEightLuresHaveTheTopSkillLevel()
	{
		Support.Fresh();
		PlayRecord record = PlayRecord.Instance;
		record.lures = Lures(8, 6);
		Assert.True(record.ArekLuresSkillLevelMax());
		record.lures[7].skillLevel = 5;
		Assert.False(record.ArekLuresSkillLevelMax());
		// Seven lures all at level 6 still fail, so the count of eight matters as well as every
		// level.
		record.lures = Lures(7, 6);
		Assert.False(record.ArekLuresSkillLevelMax());
	}
}
