// Stand-in for Amazon GameCircle's AGSUpdateAchievementResponse: the answer to an achievement update.
public class AGSUpdateAchievementResponse
{
	public string achievementId;
	public string error;

	public bool IsError()
	{
		return !string.IsNullOrEmpty(error);
	}
}
