// Stand-in for the Gotye IM SDK's chat targets (users, groups, rooms), messages, notices and status codes.
namespace gotye
{
    public enum GotyeStatusCode
    {
        CodeOK = 0,
        GotyeStatusCodeOK = CodeOK,
        CodeWaitingCallback,
        CodeReloginOK,
        CodeNotLoginYet,
        CodeInvalidArgument,
        CodeSystemBusy,
        CodeRecorderBusy
    }

    public enum GotyeChatTargetType
    {
        GotyeChatTargetTypeUser,
        GotyeChatTargetTypeRoom,
        GotyeChatTargetTypeGroup
    }

    public class GotyeChatTarget
    {
        public string Name;
    }

    public class GotyeUser : GotyeChatTarget
    {
        public string NickName;

        public GotyeUser(string name)
        {
            Name = name;
            NickName = name;
        }
    }

    public class GotyeGroup : GotyeChatTarget
    {
        public long ID;
        public bool NeedAuthentication;

        public GotyeGroup()
        {
        }

        public GotyeGroup(long id)
        {
            ID = id;
        }
    }

    public class GotyeRoom : GotyeChatTarget
    {
    }

    public class GotyeNotify
    {
    }

    public class GotyeMessage
    {
        public string Text;
        public GotyeUser Sender;
        public GotyeChatTarget Receiver;
        byte[] extraData;

        public static GotyeMessage CreateTextMessage(GotyeChatTarget receiver, string text)
        {
            return new GotyeMessage { Receiver = receiver, Text = text };
        }

        public void PutExtraData(byte[] data)
        {
            extraData = data;
        }

        public byte[] GetExtraData()
        {
            return extraData;
        }
    }
}

// Talk.cs names it without the gotye namespace, which it does not import.
public class GotyeGroupMsgConfig
{
}
