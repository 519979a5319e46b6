// Stand-in for the game's real server: the ranking list, under the same full names as the
// client's classes (the codec rebuilds a value by its full type name).
using System.Collections.Generic;

public class RankData
{
    public int id;
    public int scord;
    public string name;
}

public class RankDataDic
{
    public List<RankData> rankingUserDatas;
}

