/// <summary>
/// Achievement type that inherits all behaviour from AchievementBrabeTia unchanged.
/// </summary>
public class AchievementDistance : AchievementBrabeTia {

}
