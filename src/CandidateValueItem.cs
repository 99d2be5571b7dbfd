/// <summary>
/// One set of candidate stats: a level's gains or the current values used for pricing.
/// </summary>
public class CandidateValueItem
{
    public long Supporter;      //後援會
    public long Funds;          //政治資金
    public float Voterate;      //票房
}
