/// <summary>
/// Handles Rank messages. A user record is stored in both WQZUserCenter and UserDataManager. A rank
/// list is written through RankManager before the rank list panel opens. Values are cast to
/// UserDataDto and RankDataDic, and other sub codes are ignored.
/// </summary>
public class RankHandler : BaseHandler
{
    /// <summary>
    /// GetUserData is also pushed whenever the server changes the user.
    /// </summary>
    public override void OnReceive(int subcode, object value)
    {
        switch (subcode)
        {
            case Rank.GetUserData:
                {
                    AccountDto.UserDataDto dto = (AccountDto.UserDataDto)value;
                    WQZUserCenter.Instance.Init(dto);
                    Singleton<UserDataManager>.Instance.SetUserDataDto(dto);
                    return;
                }
            case Rank.RankList:
                {
                    RankManager.Instance.Write((RankDataDic)value);
                    Singleton<UIManagerTools>.Instance.OpenRankListPanel();
                    return;
                }
        }
    }
}
