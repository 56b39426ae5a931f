public class AchievementStars : AchievementBrabeTia {
}
