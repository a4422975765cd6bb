/// <summary>
/// Stores a medal's index, name and up to three description parts, the last two defaulting to
/// empty. MedalDescriptionFull joins the parts with spaces and trims the ends, so "Hit" with two
/// empty parts gives "Hit", while an empty middle part leaves a double space inside.
/// </summary>
public class MedalInfo
{
    public MedalInfo(int medalIndex, string medalName, string medalDescription1, string medalDescription2 = "", string medalDescription3 = "")
    {
        MedalIndex = medalIndex;
        MedalName = medalName;
        MedalDescription1 = medalDescription1;
        MedalDescription2 = medalDescription2;
        MedalDescription3 = medalDescription3;
    }
    public int MedalIndex { get; set; }
    public string MedalName { get; set; }
    public string MedalDescription1 { get; set; }
    public string MedalDescription2 { get; set; }
    public string MedalDescription3 { get; set; }
    public string MedalDescriptionFull { get { return (MedalDescription1 + " " + MedalDescription2 + " " + MedalDescription3).Trim();} }
}
