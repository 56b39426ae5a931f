/// <summary>
/// A distinct AchievementBrabeTia subtype with no members of its own.
/// </summary>
public class AchievementFacebookPost : AchievementBrabeTia {
}
