using UnityEngine;

[System.Serializable]
public class StatisticsScript : MonoBehaviour {
	// 0 kills, 1 shots fired, 2 shots hit, 3 shots missed, 4 energy spent, 5 ammo spent, 6 damage dealt,
	// 7 damage taken, 8 damage balance, 9 deaths, 10 pocket dots taken, 11 pocket dots per minute,
	// 12 food taken, 13 food eaten, 14 energy taken, 15 health taken, 16 ammo taken, 17 nitrogen taken,
	// 18 nitrogen spent, 19 seconds played. 3, 8 and 11 are calculated from the others.
	private int NUMBER_OF_STATISTICS = 20;
	private float[] statistics;

	public StatisticsScript()
	{
		statistics = new float[NUMBER_OF_STATISTICS];
	}

	public virtual void increaseStatisticByIndex(int index, int value)
	{
		statistics[index] += value;
	}

	public virtual void saveCalculatedStatistics()
	{
		statistics[3] = statistics[1] - statistics[2];
		statistics[8] = statistics[6] - statistics[7];
		if (statistics[19] > 0) statistics[11] = Mathf.Round(statistics[10] * 60 / statistics[19]);
		else statistics[11] = 0;
	}

	public virtual float[] getStatistics()
	{
		return statistics;
	}
}
