/// <summary>
/// Fixed per-candidate data: display name, icon, purchase price and background color.
/// </summary>
[System.Serializable]
public class CandidatetDefaultValue
{
    public int id;
    public int iconID;
    public string _name;
    public int price;
    public UnityEngine.Color color;

}
