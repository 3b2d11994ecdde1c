/// <summary>
/// Google Play Games ids that the scripts name by constant.
/// </summary>
public static class GPGSIds
{
    public const string achievement_georgia_jogger = "CgkIi5iblcAWEAIQBg";
}
