using UnityEngine;

/// <summary>
/// The game's achievements; Progress reports a count towards a total to the social platform as a
/// percentage.
/// </summary>
public class Achievements
{
	public static readonly Achievements BEAT_ALL_DARKWORLD_LEVELS = new Achievements("beat_all_darkworld_levels");
	public static readonly Achievements BEAT_ALL_LIGHTWORLD_LEVELS = new Achievements("beat_all_lightworld_levels");
	public static readonly Achievements COLLECT_5_TREASURES = new Achievements("collect_5_treasures");
	public static readonly Achievements COLLECT_10_TREASURES = new Achievements("collect_10_treasures");
	public static readonly Achievements COLLECT_ALL_TREASURES = new Achievements("collect_all_treasures");

	public readonly string id;

	public Achievements(string id)
	{
		this.id = id;
	}

	/// <summary>
	/// 3 of 5 reports 60; more than the total reports 100.
	/// </summary>
	public void Progress(int current, int total)
	{
		double percent = System.Math.Min(100.0, 100.0 * current / total);
		Social.ReportProgress(this.id, percent, (bool success) => { });
	}
}
