/// <summary>
/// Inherits everything from AchievementBrabeTia without any changes.
/// </summary>
public class AchievementTime : AchievementBrabeTia {
}
