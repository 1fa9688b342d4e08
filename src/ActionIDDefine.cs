/// <summary>
/// Action ids shared with the server; each value must match the server's, and the handlers pass
/// them to the base constructor.
/// </summary>
public class ActionIDDefine
{
    // [1000,2000] 请求游戏数据
    public const int DirServer = 1001;  // 获取登录网络信息
    public const int Passport = 1002;   // 请求签发passport
    public const int Regist = 1003; //账号注册
    public const int LoginAccountServer = 1004; // 通知account服务器
    public const int CreateRote = 1005; // 创建角色
    public const int ChangePwd = 1006; //修改密码
    public const int LoginGameServer = 1007;    // 通知游戏服务器
    public const int ChangeHeroFightQueue = 1008;   // 修改英雄出战信息
    public const int AddHero = 1009;    // 添加英雄
    public const int UpgradeHero = 1010;    // 升级英雄
    public const int TransferHero = 1011;   // 转职英雄
    public const int AddOrChangeHeroTotem = 1012;   // 添加或者修改英雄的图腾
    public const int ChangeHeroName = 1013; // 英雄改名（英雄命魂出售（暂时没有））
    public const int SaleResource = 1014;   // 出售资源
    public const int UpgradeGod = 1015; // 升级神
    public const int AddOrChnageOrClearGod = 1016;  // 装备或者修改或者卸载神系统装备
    public const int ChangeRoleHeadImg = 1017;  // 修改玩家头像
    public const int GetTotemDatas = 1018;  // 获取玩家图腾数据
    public const int SaleTotem = 1019; // 出售图腾
    public const int ComposeTotem = 1020;   // 合成图腾
    public const int SearchFriend = 1021;   // 查找好友
    public const int AddFriend = 1022;  // 请求添加好友
    public const int GetFriends = 1023; // 获取角色的好友列表
    public const int DeleteFriend = 1024;   // 删除好友
    public const int SearchFriendPVE = 1025;    // 获取角色好友PVE阵容
    public const int OpenLand = 1026;   // 开垦作物地块
    public const int Seeding = 1027;    // 播种作物
    public const int Harvest = 1028;    // 收获作物
    public const int GetLands = 1029;    // 获取作物地块

    /// <summary>
    /// This value lies outside the 1000 to 2000 range even though it sits among the 1000-range ids.
    /// </summary>
    public const int GodAddFaith = 10151; // 神加信仰
    public const int TribeUpdate = 1030; //升级部落
    public const int TribeLevelUpdate = 1031; //升级部落等级
    public const int SignIn = 1032; //签到
    public const int GetSignInfo = 1033; //获取签到状态
    public const int GetDiamondShop = 1034;  // 钻石支付列表
    public const int BuyDiamond = 1035; // 购买钻石
    public const int BuyComfirmedShop = 1036; // 购买确定商店
    public const int GetSundryShop = 1037; // 购买杂货商店
    public const int BuySundryItem = 1038; // 购买杂货商店物品
    public const int GetResourcesBag = 1039; //获取资源背包信息
    public const int GetFishBag = 1040; //获取鱼类背包信息
    public const int GetItemBag = 1041; //获取道具背包信息
    public const int GetRiverGodTask = 1042; // 获取河神任务
    public const int GetRiverGodTaskReward = 1043; //领取河神任务
    public const int GetRiverGodTaskExtReward = 1044; //领取河神任务额外奖励
    public const int GoldFishing = 1045;//金币打渔
    public const int GetFishingInfoData = 1046; //获取打渔信息
    public const int DiamondFishing = 1047;//钻石打渔
    public const int Diamond10Fishing = 1048;//10次钻石打渔
    public const int GoldChangeFaith = 1049; //用金币兑换信仰
    public const int GetGodChangeFaithData = 1050; //获取信仰兑换信息
    public const int GetMailBag = 1051; //获取邮件信息
    public const int DeleteMail = 1052;//删除邮箱
    public const int ReceiveMailReward = 1053; //领取邮件奖励
    // [2000,3000] 增加玩家数据
    public const int AddGoldAndDiamond = 2001; // 增加金币和钻石
    public const int AddTotem = 2002; // 增加图腾
    public const int AddFish = 2003; // 增加鱼
    public const int AddResources = 2004; // 增加资源
    public const int AddItem = 2005; // 增加道具
    // pvp
    // 神行之路
    public const int RequestFight = 1054; //挑战关卡
    public const int RequestFightReward = 1055;//挑战关卡领奖
    public const int EatFish = 1056;//喂鱼
    public const int GetWinpointRanking = 1057; //获取战功值排行榜数据
    public const int PVPReward = 1058; //竞技场奖励
    public const int GetPVPTargets = 1059; //获取竞技场目标
    public const int GetPVPInfoData = 1060; //获取竞技场信息
    public const int RequestPVPFight = 1061; //竞技场挑战
    public const int UpgradeheroSkill = 1062; //提升技能
    public const int DismisseHero = 1063; //英雄遣返
    public const int GetOffLineReward = 1064; //领取离线挂机奖励
    public const int ResourcesExchangeFaith = 1065; //用资源兑换信仰
    public const int StrikeReward = 1066; //领取领主Boss奖励
    public const int GetStrikeInfo = 1067; //获取领主Boss挑战信息
    public const int RequestBossFight = 1068; //挑战哥布林领主
    public const int RequestBossFightReward = 1069;//领取哥布林领主奖励
    public const int SendTutoralOk = 1070; //请求新手提示
    public const int FreeRefreashPVPTargets = 1071; //请求免费刷新对手
    public const int DiamondRefreashPVPTargets = 1072; //请求钻石刷新对手
    public const int GetRolePVPQueue = 1073; //获取角色PVP队列
    public const int GetEventSysInfoDta = 1074; //请求神的考验挑战信息
    public const int RewardEventSysInfo = 1075; //请求领取神的考验奖励
    public const int GetRoleLandsInfos = 1076; //获取角色作物地块信息
    public const int GetFightEventSysInfoDta = 1077; //请求神的考验挑战信息
    public const int RewardFightEventSysInfo = 1078; //领取战斗考验奖励

    // 获取其他信息
    public const int BindVerificationCode = 10011;//获取绑定验证码
    public const int ChangePwdByCode = 10012;//通过验证码修改密码
    public const int BindPhone = 10013;//绑定验证码
    public const int CheckPhoneBind = 10014;//检测手机绑定
    public const int ChangePWDVerificationCode = 10015;//通过验证码修改密码
    // mi-sdk登录账户
    public const int MiLoginServer = 10016;//mi-sdk登录账户

    // 每日任务exp相关
    public const int GetDailyTaskInfo = 1079; //获取每日任务
    public const int RewardDailyTask = 1080;//领取每日任务
    public const int GetForeverTaskInfo = 1081;//永久任务
    public const int RewardLevelTask = 1082; //领取等级任务
    public const int RewardForeverlTask = 1083;//领取是永久任务

    // 杂货商店相关
    public const int FreashSundryShop = 1084;//刷新杂货商店
    // 游戏基本信息
    public const int GetGameInfo = 10010;//获取游戏的基本信息
    /// <summary>
    /// 1085 and 1086 are not defined here.
    /// </summary>
    public const int GetFaith = 1087;//获取信仰
    public const int SeedSpeedUp = 1088;//作物加速
    public const int ClickFriendSeed = 1089;//好友浇水
    public const int GetRecommendFriends = 1090;//推荐好友
    public const int ReceiveFriendRequest = 1091;//接收好友请求
    public const int RefuseFriendRequest = 1092;//拒绝好友请求
    public const int GetFriendRequests = 1093;//获取好友请求列表
    public const int UseExpItem = 1094; // 使用经验丹
    public const int UseGoldItem = 1095; // 使用金币丹
    public const int UseSkillPointItem = 1096; // 使用技能丹
    public const int UseDoubleRewardItem = 1097; // 使用双倍奖励丹

    public const int UseChangeCharacteristic = 1098; // 使用改变属性丹
    public const int AddCharacteristic = 1099; // 使用加属性
    public const int UseFreashCD = 1100; // 使用免CD
    public const int UseFishEatCount = 1101; // 使用免鱼CD
    public const int UseHeroTransform = 1102;  // 使用英雄转职
    public const int VerifyAppStoreOrderInfo = 1103;//验证AppStore内购信息
    public const int GetNotice = 1104;//获取公告红点
    public const int SellFish = 1105;//出售鱼
    public const int CheckXiaoMiPayment = 1106;//验证小米订单
    public const int GetBossDoubleReward = 1107;//获取GBoss双倍：1、 视频轰炸 2、小游戏关卡分享 3、惊呆兽双倍 4、领主双倍
    public const int SubmitPics = 1108;//提交皮肤信息
    public const int GetVivoPayInfo = 1109;//获取Vivo支付基本信息
    public const int GetAiBeIOrder = 1110; // 获取爱贝支付订单
    public const int GetAnnouncements = 1111; // 获取公告
}
