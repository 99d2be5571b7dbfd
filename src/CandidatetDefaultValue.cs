[System.Serializable]
public partial class CandidatetDefaultValue
{
    /// <summary>
    /// These fields are public, so Unity serializes them because the class is marked Serializable.
    /// </summary>
    public int id;
    public int iconID;
}
