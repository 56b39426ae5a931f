public class AchievementProgress : AchievementBrabeTia {
}
