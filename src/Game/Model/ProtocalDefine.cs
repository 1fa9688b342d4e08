/*
 * Gives ActionIDDefine action ids the names that the login and data-loading requests use. Each
 * constant has the same int value as its ActionIDDefine source, so either name identifies the same
 * reply.
 */
namespace Game.Model
{
    /// <summary>
    /// The action ids the login path sends, named after what their replies fill.
    /// </summary>
    public class ProtocalDefine
    {
        public const int GetServerList = ActionIDDefine.DirServer;
        public const int GetPassport = ActionIDDefine.Passport;
        public const int Regist = ActionIDDefine.Regist;
        public const int Login = ActionIDDefine.LoginAccountServer;
        public const int CreateUser = ActionIDDefine.CreateRote;
        public const int LoginServer = ActionIDDefine.LoginGameServer;
        public const int GetTotemDatas = ActionIDDefine.GetTotemDatas;
        public const int GetFriendsList = ActionIDDefine.GetFriends;
        public const int GetLands = ActionIDDefine.GetLands;
        public const int GetResourcesBag = ActionIDDefine.GetResourcesBag;
        public const int GetCreel = ActionIDDefine.GetFishBag;
        public const int GetItemBag = ActionIDDefine.GetItemBag;
        public const int GetRiverGodTask = ActionIDDefine.GetRiverGodTask;
        public const int GetDailyTaskRewardInfo = ActionIDDefine.GetDailyTaskInfo;
        public const int GetForeverTaskInfo = ActionIDDefine.GetForeverTaskInfo;
        /// <summary>
        /// GetSomeNums sends ActionIDDefine.GetNotice, while GetNotice below sends
        /// GetAnnouncements, so compare replies against the values rather than the names.
        /// </summary>
        public const int GetSomeNums = ActionIDDefine.GetNotice;
        public const int GetNotice = ActionIDDefine.GetAnnouncements;
        /// <summary>
        /// Both password-change names point to the verification-code actions of ActionIDDefine.
        /// </summary>
        public const int ChangePass_call = ActionIDDefine.ChangePwdByCode;
        public const int ChangePass_Bindcall = ActionIDDefine.ChangePWDVerificationCode;
        public const int CheckBindPhone = ActionIDDefine.CheckPhoneBind;
    }
}
