public class AchievementTwister : AchievementBrabeTia {
}
