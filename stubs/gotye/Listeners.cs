// Stand-in for the Gotye IM SDK's listener interfaces, with the callbacks src/ (Talk.cs,
// SydaVelTalking.cs) implements. GotyeAPI raises the ones its stand-in services produce.
using System.Collections.Generic;

namespace gotye
{
    public interface GotyeListener
    {
    }

    public interface LoginListener : GotyeListener
    {
        void onLogin(GotyeStatusCode code, GotyeUser user);
        void onLogout(GotyeStatusCode code);
        void onReconnecting(GotyeStatusCode code, GotyeUser currentUser);
    }

    public interface UserListener : GotyeListener
    {
        void onGetUserDetail(GotyeStatusCode code, GotyeUser user);
        void onModifyUserInfo(GotyeStatusCode code, GotyeUser user);
        void onSearchUserList(GotyeStatusCode code, int pageIndex, List<GotyeUser> curPageList, List<GotyeUser> allList);
        void onAddFriend(GotyeStatusCode code, GotyeUser user);
        void onGetFriendList(GotyeStatusCode code, List<GotyeUser> mList);
        void onAddBlocked(GotyeStatusCode code, GotyeUser user);
        void onRemoveFriend(GotyeStatusCode code, GotyeUser user);
        void onRemoveBlocked(GotyeStatusCode code, GotyeUser user);
        void onGetBlockedList(GotyeStatusCode code, List<GotyeUser> mList);
        void onGetProfile(GotyeStatusCode code, GotyeUser user);
    }

    public interface ChatListener : GotyeListener
    {
        void onSendMessage(GotyeStatusCode code, GotyeMessage message);
        void onReceiveMessage(GotyeMessage message);
        void onGetMessageList(GotyeStatusCode code, List<GotyeMessage> list);
        void onGetOfflineMessageList(GotyeStatusCode code, List<GotyeMessage> msgList);
        void onGetHistoryMessageList(GotyeStatusCode code, List<GotyeMessage> msgList);
        void onUpdateUnreadMessageCount(GotyeStatusCode code);
        void onDownloadMediaInMessage(GotyeStatusCode code, GotyeMessage message);
        void onReport(GotyeStatusCode code, GotyeMessage message);
        void onStartTalk(GotyeStatusCode code, GotyeChatTarget target, bool isRealTime);
        void onStopTalk(GotyeStatusCode code, bool realtime, GotyeMessage message);
        void onDecodeMessage(GotyeStatusCode code, GotyeMessage message);
        void onSetGroupMsgConfig(GotyeStatusCode code, GotyeGroup group, GotyeGroupMsgConfig msgConfig);
        void onGetGroupMsgConfig(GotyeStatusCode code, GotyeGroup group, GotyeGroupMsgConfig msgConfig);
        void onStartAPNS(GotyeStatusCode code);
        void onStopAPNS(GotyeStatusCode code);
        void onGetLastMessage(GotyeChatTarget target, GotyeMessage message);
        void onGetSessionList(List<GotyeChatTarget> list);
        void onGetUnreadMessageCount(GotyeChatTarget target, int count);
        void onGetTotalUnreadMessageCount(int count);
        void onGetTotalUnreadMessageCountOfTypes(List<GotyeChatTargetType> types, int count);
    }

    public interface RoomListener : GotyeListener
    {
        void onEnterRoom(GotyeStatusCode code, GotyeRoom room);
        void onLeaveRoom(GotyeStatusCode code, GotyeRoom room);
        void onGetRoomList(GotyeStatusCode code, int pageIndex, List<GotyeRoom> curPageRoomList, List<GotyeRoom> allRoomList);
        void onGetRoomMemberList(GotyeStatusCode code, GotyeRoom room, int pageIndex, List<GotyeUser> currentPageMembers, List<GotyeUser> totalMembers);
        void onGetLocalRoomList(List<GotyeRoom> curPageRoomList);
        void onGetRoomDetail(GotyeStatusCode code, GotyeRoom room);
        void onGetRoomStatus(GotyeRoom room, bool In);
        void onGetRoomRealtimeStatus(GotyeRoom room, bool support);
    }

    public interface GroupListener : GotyeListener
    {
        void onCreateGroup(GotyeStatusCode code, GotyeGroup group);
        void onJoinGroup(GotyeStatusCode code, GotyeGroup group);
        void onLeaveGroup(GotyeStatusCode code, GotyeGroup group);
        void onDismissGroup(GotyeStatusCode code, GotyeGroup group);
        void onKickoutGroupMember(GotyeStatusCode code, GotyeGroup group, GotyeUser user);
        void onGetGroupList(GotyeStatusCode code, List<GotyeGroup> grouplist);
        void onGetGroupDetail(GotyeStatusCode code, GotyeGroup group);
        void onGetGroupMemberList(GotyeStatusCode code, GotyeGroup group, int pagerIndex, List<GotyeUser> curList, List<GotyeUser> allList);
        void onSearchGroupList(GotyeStatusCode code, int pageIndex, List<GotyeGroup> curList, List<GotyeGroup> mList);
        void onModifyGroupInfo(GotyeStatusCode code, GotyeGroup gotyeGroup);
        void onChangeGroupOwner(GotyeStatusCode code, GotyeGroup group, GotyeUser user);
        void onUserJoinGroup(GotyeGroup group, GotyeUser user);
        void onUserLeaveGroup(GotyeGroup group, GotyeUser user);
        void onUserDismissGroup(GotyeGroup group, GotyeUser user);
        void onUserKickedFromGroup(GotyeGroup group, GotyeUser kicked, GotyeUser actor);
        void onSendNotify(GotyeStatusCode code, GotyeNotify notify);
        void onReceiveNotify(GotyeStatusCode code, GotyeNotify notify);
    }
}
