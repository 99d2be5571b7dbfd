/// <summary>
/// Saved state for one candidate. The _NextUpgrade fields and price_NextUpgrade are only a preview
/// of the next level and are shown as is.
/// </summary>
[System.Serializable]
public class Candidate
{
    //固定資料
    public int id;
    public int defaultValue_id;
    //等級
    public int level;
    //狀態
    public bool isLock;
    public bool isSelected;
    //戰績
    public int win;
    public int lose;

    //數值
    public long supporter;      //後援會
    public long funds;          //政治資金
    public float voterate;      //票房

    //升級後的數值
    public long supporter_NextUpgrade;      //後援會
    public long funds_NextUpgrade;          //政治資金
    public float voterate_NextUpgrade;      //票房

    //升級所需的
    public int price_NextUpgrade;     //升級費用

}
