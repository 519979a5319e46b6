/// <summary>
/// Holds the JSON file names for user data, the ranking list and message data; within each pair,
/// both constants use the same name.
/// </summary>
public class JsonPath 
{
    public const string userJsonStrName = "UserData.json";
    public const string userJsonPerName = "UserData.json";
    
    public const string userRankListStrName = "RankingListData.json";
    public const string userRankListPerName = "RankingListData.json";
    
    public const string allMsgDataStrName = "AllMsgData.json";
    public const string allMsgDataPerName = "AllMsgData.json";
}
