/// <summary>
/// Saved state for one candidate. The _NextUpgrade fields and price_NextUpgrade are only a preview
/// of the next level and are shown as is.
/// </summary>
public partial class Candidate
{
    //固定資料
    public int defaultValue_id;
    //狀態
    public bool isSelected;
}
