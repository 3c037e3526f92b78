/// <summary>
/// The category number of an achievement posted to Facebook (ScoreManager.FacebookPostAchievement).
/// </summary>
public enum achievementCat
{
}
