/// <summary>
/// Adds no members and behaves exactly like AchievementBrabeTia.
/// </summary>
public class AchievementFacebookImage : AchievementBrabeTia
{
}
