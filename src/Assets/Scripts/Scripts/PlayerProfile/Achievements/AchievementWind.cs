/// <summary>
/// Empty AchievementBrabeTia subclass; all of its data and logic come from the base.
/// </summary>
public class AchievementWind : AchievementBrabeTia
{
}
