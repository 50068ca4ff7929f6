/*
 * Data holders for replies, one class per kind of reply: the player's profile with lures, mails or
 * a fishing condition, or else ranking records. The ranking classes also carry a
 * ServerMeasureTime. They hold only public fields and no logic.
 */
using System.Collections.Generic;
using net.dallelin.luregirlsconverter.api;

namespace net.dallelin.luregirls.data
{
	public class FishingConditionResponse
	{
		public PlayerProf player;
		public PlayerLure playerLure;
		public FishingCondition condition;
	}

	public class DrawLureLotsResponse
	{
		public PlayerProf player;
		public PlayerLure[] lures;
		public PlayerLure processedLure;
	}

	public class MailHandleResponse
	{
		public PlayerProf player;
		public PlayerLure[] lures;
		public PlayerMail[] mails;
	}

	public class ActiveRankingResponse
	{
		public ActiveRankingRecord activeTourRecord;
		public List<FishingRecord> rankerRecords;
		public ServerMeasureTime st;
	}

	public class AnnualRcordsResponse
	{
		public List<ActiveRankingRecord> annualRecords;
		public ServerMeasureTime st;
	}

	public class TotalRankingResponse
	{
		public FishingRecord bestRecord;
		public List<FishingRecord> rankerRecords;
		public int totalRank;
		public ServerMeasureTime st;
	}
}
