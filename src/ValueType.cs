/// <summary>
/// How an answer changes one stat.
/// </summary>
public enum ValueType
{
    None,
    AddSmall,
    AddLarge,
    LessSmall,
    LessLarge
}
