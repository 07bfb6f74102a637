/*
 * Checks RewardPermitted by changing one static condition at a time away from the state Host.Reset
 * leaves; since that state is shared, the constructor resets before each test and parallel runs
 * are turned off.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
	public RuleTests() { Host.Reset(); }

	[Fact]
	public void RewardIsPermittedOncePerCalendarDayWhileTheSettingIsOnAndNothingIsUnread()
	{
		Assert.True(GlobalConditions.RewardPermitted);
		GlobalConditions.RewardEnabled = false;
		Assert.False(GlobalConditions.RewardPermitted);
		GlobalConditions.RewardEnabled = true;
		GlobalConditions.IsAllAdvisersAreRevealed = true;
		Assert.False(GlobalConditions.RewardPermitted);
		GlobalConditions.IsAllAdvisersAreRevealed = false;
		GlobalConditions.UnreadAdvisers = 1;
		Assert.False(GlobalConditions.RewardPermitted);
		GlobalConditions.UnreadAdvisers = 0;
		// A reward given today blocks another one, while yesterday allows it.
		GlobalConditions.LastRewardedAt = DateTime.Now;
		Assert.False(GlobalConditions.RewardPermitted);
		GlobalConditions.LastRewardedAt = DateTime.Now.AddDays(-1);
		Assert.True(GlobalConditions.RewardPermitted);
	}
}
