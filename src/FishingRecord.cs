/*
 * Plain data classes with no logic for fishing records, score parts, ranking entries and server
 * time. FishingRecord and DetailedScore are filled from FishingResultResponse's records and score.
 */
using System.Collections.Generic;

// bestRecord, lastRecord, ランカーの記録
public class FishingRecord
{
	public string nickname;
	public int total;
	public int score;
	public int bodyLength;
	public List<int> weights;
	public int rankerBasses;
}

public class DetailedScore
{
	public double baseScore;
	public double llb;
	public double plb;
}

public class ActiveRankingRecord
{
	public int tourId;
	public int fiscalYear;
	public int order;
	public int total;
	public int point;
	public int prize;
	public List<int> day1;
	public List<int> day2;
}

// "st": ランキング暦の起点とサーバーの現在時刻(Unix ms)
public class ServerMeasureTime
{
	public long measure;
	public long current;
}
