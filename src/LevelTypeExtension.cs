/// <summary>
/// Maps APTITUDE to PERSONALITY, and any other level type to APTITUDE.
/// </summary>
public static class LevelTypeExtension
{
    public static LevelType Opposite(this LevelType levelType)
    {
        return levelType == LevelType.APTITUDE ? LevelType.PERSONALITY : LevelType.APTITUDE;
    }
}
