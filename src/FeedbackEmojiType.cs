/// <summary>
/// Which stat-change icon a feedback emoji shows.
/// </summary>
public enum FeedbackEmojiType
{
    SupporterPositive,
    SupporterNegative,
    FundsPositive,
    FundsNegative,
    VoteratePositive,
    VoterateNegative
}
