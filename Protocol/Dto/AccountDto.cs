/*
 * Plain data classes sent as message values: login account and password, a user's record, an
 * offline user's id, and a match's player list. MessageCodec rebuilds each one from its full type
 * name, so renaming or moving one breaks decoding on the other side.
 */
using System.Collections.Generic;

namespace Protocol.Dto.AccountDto
{
    public class UserLoginDataDto
    {
        public string account;
        public string password;

        public UserLoginDataDto(string account, string password)
        {
            this.account = account;
            this.password = password;
        }
    }

    public class UserDataDto
    {
        public int id;
        public string name;
        public int scord;
        public int goldOne;
        public int goldTwo;
        public int coinkey;
    }

    public class UserOfflineDataDto
    {
        public int id;
    }

    /// <summary>
    /// The two players of a match; blackId moves first.
    /// </summary>
    public class UserListDataDto
    {
        public int blackId;
        public List<UserDataDto> users;
    }
}
