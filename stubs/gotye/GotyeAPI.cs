// Stand-in for the Gotye IM SDK's GotyeAPI, not a rebuilt chat service: an in-process service where
// login, logout, groups, group search and sending work. A message reaches the ChatListeners of the
// users logged in within this process (a group's other members, or the user it names). Requests
// answer CodeWaitingCallback and their callbacks wait until MainLoop, which hands them to the
// Unity stand-in's next frame (the game calls MainLoop from a background thread).
using System;
using System.Collections.Generic;
using System.Linq;

namespace gotye
{
    public class GotyeAPI
    {
        const int SearchPageSize = 10;
        static readonly object gate = new object();
        static readonly List<GotyeAPI> apis = new List<GotyeAPI>();
        static readonly Dictionary<long, GotyeGroup> groups = new Dictionary<long, GotyeGroup>();
        static readonly Dictionary<long, HashSet<string>> members = new Dictionary<long, HashSet<string>>();
        static long nextGroupId = 1000;
        static GotyeAPI instance;

        readonly List<GotyeListener> listeners = new List<GotyeListener>();
        readonly List<Action> pending = new List<Action>();
        GotyeUser user;

        GotyeAPI()
        {
            apis.Add(this);
        }

        public static GotyeAPI GetInstance()
        {
            lock (gate)
            {
                if (instance == null)
                    instance = new GotyeAPI();
                return instance;
            }
        }

        public GotyeStatusCode Init(string appKey, string packageName)
        {
            return GotyeStatusCode.CodeOK;
        }

        public void AddListener(GotyeListener listener)
        {
            lock (gate)
                listeners.Add(listener);
        }

        // Hands the callbacks waiting since the last call to the next frame.
        public void MainLoop()
        {
            Action[] due;
            lock (gate)
            {
                due = pending.ToArray();
                pending.Clear();
            }
            foreach (Action a in due)
                UnityEngine.Host.Post(a);
        }

        public GotyeStatusCode Login(string name, string password)
        {
            lock (gate)
            {
                if (string.IsNullOrEmpty(name))
                    return GotyeStatusCode.CodeInvalidArgument;
                GotyeStatusCode code = user != null && user.Name == name ? GotyeStatusCode.CodeReloginOK : GotyeStatusCode.CodeOK;
                user = new GotyeUser(name);
                GotyeUser u = user;
                Raise<LoginListener>(l => l.onLogin(code, u));
                return GotyeStatusCode.CodeWaitingCallback;
            }
        }

        public GotyeStatusCode Logout()
        {
            lock (gate)
            {
                if (user == null)
                    return GotyeStatusCode.CodeNotLoginYet;
                user = null;
                Raise<LoginListener>(l => l.onLogout(GotyeStatusCode.CodeOK));
                return GotyeStatusCode.CodeWaitingCallback;
            }
        }

        public GotyeUser GetLoginUser()
        {
            lock (gate)
                return user ?? new GotyeUser(string.Empty);
        }

        public GotyeStatusCode ActiveSession(GotyeChatTarget target)
        {
            return LoggedIn();
        }

        public GotyeStatusCode MarkSessionIsTop(GotyeChatTarget target, bool isTop)
        {
            return LoggedIn();
        }

        // Creates the group with a new ID; its creator joins it.
        public GotyeStatusCode CreateGroup(GotyeGroup group, string groupInfo)
        {
            lock (gate)
            {
                if (user == null)
                    return GotyeStatusCode.CodeNotLoginYet;
                if (group == null || string.IsNullOrEmpty(group.Name))
                    return GotyeStatusCode.CodeInvalidArgument;
                GotyeGroup created = new GotyeGroup(nextGroupId++) { Name = group.Name, NeedAuthentication = group.NeedAuthentication };
                groups[created.ID] = created;
                members[created.ID] = new HashSet<string> { user.Name };
                Raise<GroupListener>(l => l.onCreateGroup(GotyeStatusCode.CodeOK, created));
                return GotyeStatusCode.CodeWaitingCallback;
            }
        }

        // Joins the group with group's ID; a group nobody made yet comes into being, named after its ID.
        public GotyeStatusCode JoinGroup(GotyeGroup group)
        {
            lock (gate)
            {
                if (user == null)
                    return GotyeStatusCode.CodeNotLoginYet;
                if (group == null)
                    return GotyeStatusCode.CodeInvalidArgument;
                GotyeGroup known;
                if (!groups.TryGetValue(group.ID, out known))
                {
                    known = new GotyeGroup(group.ID) { Name = group.Name ?? group.ID.ToString() };
                    groups[group.ID] = known;
                    members[group.ID] = new HashSet<string>();
                }
                members[known.ID].Add(user.Name);
                GotyeUser joined = user;
                Raise<GroupListener>(l => l.onJoinGroup(GotyeStatusCode.CodeOK, known));
                foreach (GotyeAPI other in Members(known.ID))
                    if (other != this)
                        other.Raise<GroupListener>(l => l.onUserJoinGroup(known, joined));
                return GotyeStatusCode.CodeWaitingCallback;
            }
        }

        public GotyeStatusCode LeaveGroup(GotyeGroup group)
        {
            lock (gate)
            {
                if (user == null)
                    return GotyeStatusCode.CodeNotLoginYet;
                HashSet<string> names;
                if (group == null || !members.TryGetValue(group.ID, out names) || !names.Remove(user.Name))
                    return GotyeStatusCode.CodeInvalidArgument;
                GotyeGroup known = groups[group.ID];
                GotyeUser left = user;
                Raise<GroupListener>(l => l.onLeaveGroup(GotyeStatusCode.CodeOK, known));
                foreach (GotyeAPI other in Members(known.ID))
                    other.Raise<GroupListener>(l => l.onUserLeaveGroup(known, left));
                return GotyeStatusCode.CodeWaitingCallback;
            }
        }

        // Answers with the groups the user has joined.
        public GotyeStatusCode ReqGroupList()
        {
            lock (gate)
            {
                if (user == null)
                    return GotyeStatusCode.CodeNotLoginYet;
                string name = user.Name;
                List<GotyeGroup> mine = groups.Values.Where(g => members[g.ID].Contains(name)).ToList();
                Raise<GroupListener>(l => l.onGetGroupList(GotyeStatusCode.CodeOK, mine));
                return GotyeStatusCode.CodeWaitingCallback;
            }
        }

        // Answers with the groups whose name contains keyword, a page of SearchPageSize at a time.
        public GotyeStatusCode ReqSearchGroup(string keyword, int pageIndex)
        {
            lock (gate)
            {
                if (user == null)
                    return GotyeStatusCode.CodeNotLoginYet;
                List<GotyeGroup> all = groups.Values.Where(g => g.Name.Contains(keyword ?? string.Empty)).ToList();
                List<GotyeGroup> page = all.Skip(pageIndex * SearchPageSize).Take(SearchPageSize).ToList();
                Raise<GroupListener>(l => l.onSearchGroupList(GotyeStatusCode.CodeOK, pageIndex, page, all));
                return GotyeStatusCode.CodeWaitingCallback;
            }
        }

        public GotyeStatusCode SendMessage(GotyeMessage message)
        {
            lock (gate)
            {
                if (user == null)
                    return GotyeStatusCode.CodeNotLoginYet;
                if (message == null || message.Receiver == null)
                    return GotyeStatusCode.CodeInvalidArgument;
                message.Sender = user;
                GotyeGroup group = message.Receiver as GotyeGroup;
                IEnumerable<GotyeAPI> to = group != null
                    ? Members(group.ID).Where(a => a != this)
                    : apis.Where(a => a.user != null && a.user.Name == message.Receiver.Name);
                foreach (GotyeAPI receiver in to.ToList())
                    receiver.Raise<ChatListener>(l => l.onReceiveMessage(message));
                Raise<ChatListener>(l => l.onSendMessage(GotyeStatusCode.CodeOK, message));
                return GotyeStatusCode.CodeWaitingCallback;
            }
        }

        GotyeStatusCode LoggedIn()
        {
            lock (gate)
                return user == null ? GotyeStatusCode.CodeNotLoginYet : GotyeStatusCode.CodeOK;
        }

        static IEnumerable<GotyeAPI> Members(long groupId)
        {
            HashSet<string> names = members[groupId];
            return apis.Where(a => a.user != null && names.Contains(a.user.Name));
        }

        void Raise<T>(Action<T> callback) where T : class, GotyeListener
        {
            foreach (T listener in listeners.OfType<T>().ToList())
                pending.Add(() => callback(listener));
        }
    }
}
