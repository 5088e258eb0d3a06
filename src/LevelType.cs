/// <summary>
/// Two level categories; PERSONALITY is the zero value, and so the default.
/// </summary>
public enum LevelType
{
    PERSONALITY,
    APTITUDE
}
