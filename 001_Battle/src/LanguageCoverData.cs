/*
 * Supplies the fixed texts for the login, server-selection, update and loading screens in one of
 * four languages, along with two label arrays and a font loader. The CoverLanguage property builds
 * a number-to-text dictionary once, on first read. It picks the text set from the language type
 * held in VersionInit.Instance.versionVo. That same first read also replaces GUILD_DUTY and CAREER
 * with texts fetched through GetCover. GetCover does not read that dictionary; it asks the I2
 * Localization LocalizationManager for the term "Cover/" plus the number and can fill
 * placeholders. GetFontLanguage turns a small integer into a font file name through GetFontStr and
 * loads that font from Resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using I2.Loc;

/// <summary>
/// Every shown member is static and keeps its state in static fields. Callers use them through the
/// class name, and none of them touches a component instance.
/// </summary>
public class LanguageCoverData : MonoBehaviour 
{
    
    /// <summary>
    /// Read-only map from text number to localized string, built lazily. The first read does all
    /// the work, including resetting GUILD_DUTY and CAREER, and every later read returns the same
    /// object. The indexer throws KeyNotFoundException for a number that was never added, while
    /// TryGetValue returns false instead.
    /// </summary>
    public static Dictionary<int, string> CoverLanguage    
    {
        get
        {
            // The test is on the cached field, not on its contents, so the build runs at most
            // once. Later changes to languageType are not picked up, because nothing clears the
            // field, and an empty dictionary also counts as built.
            if (coverLanguage == null)
            {
                // The dictionary is assigned before any branch runs. If the language type matches
                // none of the four branches, the result is an empty dictionary that stays cached,
                // and the label arrays below are still rebuilt.
                coverLanguage = new Dictionary<int, string>();
                // The branches are tested in the order Traditional Chinese, Simplified Chinese,
                // English, Korean, and at most one of them adds entries. Each test dereferences
                // VersionInit.Instance.versionVo. If either is null, the getter throws
                // NullReferenceException after coverLanguage has already been assigned, so the
                // next read returns that empty dictionary instead of retrying.
                if (VersionInit.Instance.versionVo.languageType == VersionEnum.LanguageType.zh_TW)
                {//繁体中
                    // Traditional Chinese set. All four sets use the same numbers, 1 to 154, for
                    // the same message, so callers hold a number without knowing the language.
                    // Dictionary.Add throws ArgumentException on a repeated key, so each number
                    // may appear only once per branch. A message added to only some branches is
                    // absent from the others, and an indexer lookup of it there throws.
                    coverLanguage.Add(1, "切換帳號");
                    coverLanguage.Add(2, "伺服器列表");
                    coverLanguage.Add(3, "點擊選區");
                    coverLanguage.Add(4, "上次登入:");
                    coverLanguage.Add(5, "未選");
                    coverLanguage.Add(6, "遊戲注冊");
                    coverLanguage.Add(7, "遊客登入");
                    coverLanguage.Add(8, "公告");
                    coverLanguage.Add(9, "登入帳號");
                    coverLanguage.Add(10, "賬  號:");
                    // Numbers 30 to 46 label the phone and account registration forms. The digit
                    // counts in 37 and 38 (11 phone digits, 4 code digits) appear only in the
                    // text; nothing in this class checks any input length.
                    coverLanguage.Add(11, "密  碼:");
                    coverLanguage.Add(12, "請輸入手機號或者帳號");
                    coverLanguage.Add(13, "記住密碼");
                    coverLanguage.Add(14, "忘記密碼?");
                    coverLanguage.Add(15, "登入");
                    coverLanguage.Add(16, "注冊新賬號");
                    coverLanguage.Add(17, "確定密碼:");
                    coverLanguage.Add(18, "我已仔細閱讀並同意");
                    coverLanguage.Add(19, "《遊戲用戶服務條款》");
                    coverLanguage.Add(20, "找回密碼 ");
                    coverLanguage.Add(21, "發送到郵箱");
                    coverLanguage.Add(22, "發送到手機");
                    coverLanguage.Add(23, "驗證方式:");
                    coverLanguage.Add(24, "手機注冊後可使用手機號直接登陸.");
                    coverLanguage.Add(25, "新的密碼: ");
                    coverLanguage.Add(26, "請輸入要找回的帳號或手機號");
                    coverLanguage.Add(27, "請選擇驗證方式");
                    coverLanguage.Add(28, "請輸入收到的驗證碼");
                    // Contains the placeholder {0}, which only has meaning when the text is passed
                    // through string.Format. Formatting it with an account name such as abc puts
                    // abc between the surrounding words. If a translation drops the placeholder,
                    // string.Format silently ignores the extra argument.
                    coverLanguage.Add(29, "請輸入新的用戶密碼");
                    // Numbers 49 to 76 are validation and result messages for the registration,
                    // email, phone and password-recovery flows. The trailing comments on some of
                    // them tag the check they belong to.
                    coverLanguage.Add(30, "手機快注");
                    coverLanguage.Add(31, "手機門號:");
                    coverLanguage.Add(32, "驗證碼:");
                    coverLanguage.Add(33, "設置密碼:");
                    coverLanguage.Add(34, "發送驗證碼");
                    coverLanguage.Add(35, "跳 過");
                    coverLanguage.Add(36, "注 冊");
                    coverLanguage.Add(37, "請輸入您的手機門號（11位）");
                    coverLanguage.Add(38, "請輸入手機收到的4位驗證碼");
                    coverLanguage.Add(39, "請快速設置您的密碼");
                    coverLanguage.Add(40, "手機注冊");
                    coverLanguage.Add(41, "帳號注冊");
                    coverLanguage.Add(42, "須由字母、數字組合而成(4-12位)");
                    // The text begins with a space, so appending it straight after a number such
                    // as 59 gives "59 秒" with a gap. The Korean and English sets keep the same
                    // leading space.
                    coverLanguage.Add(43, "字母、數字、符號組成，最短6位，區分大小寫");
                    coverLanguage.Add(44, "請再次輸入您的密碼");
                    coverLanguage.Add(45, "用于找回您的賬號密碼 (可選)");
                    coverLanguage.Add(46, "還可獲得");
                    coverLanguage.Add(47, "版本號:");
                    coverLanguage.Add(48, "確認刪除帳號{0}嗎?");
                    coverLanguage.Add(49, "賬號長度不小于4個字符");
                    coverLanguage.Add(50, "密碼長度不小于6個字符");
                    coverLanguage.Add(51, "2次密碼不一致");
                    coverLanguage.Add(52, "請先同意《遊戲用戶服務條款》");
                    coverLanguage.Add(53, "賬號可以使用");                    //賬號驗證
                    coverLanguage.Add(54, "網路檢驗失敗");
                    coverLanguage.Add(55, "請輸入6位以上密碼字符");
                    coverLanguage.Add(56, "密碼不一致");
                    coverLanguage.Add(57, "用于找回您的賬號密碼 (可選)");
                    // Numbers 77 to 87 are short labels. Terms 81 to 83 and 84 to 86 are also the
                    // ones GetCover fetches for GUILD_DUTY and CAREER at the end of this getter.
                    coverLanguage.Add(58, "郵箱格式不正確");    //郵箱驗證
                    coverLanguage.Add(59, "郵箱可以注冊");
                    coverLanguage.Add(60, "發送成功，請查看已綁定郵箱");         //找回密碼
                    coverLanguage.Add(61, "發送成功,請查看已綁定手機");
                    coverLanguage.Add(62, " 秒");
                    coverLanguage.Add(63, "重新發送");
                    coverLanguage.Add(64, "賬號長度不小于6個字符");
                    coverLanguage.Add(65, "請輸入4位驗證碼");                  //找回密碼
                    coverLanguage.Add(66, "修改成功");
                    coverLanguage.Add(67, "請輸入正確的賬號或手機號");
                    coverLanguage.Add(68, "用戶存在");
                    // Numbers 88 to 92 are stamina reminder messages, each a complete sentence
                    // with no placeholders.
                    coverLanguage.Add(69, "驗證碼正確");                   //找回密碼
                    coverLanguage.Add(70, "數據格式有問題，請重啓遊戲!");
                    coverLanguage.Add(71, "請輸入正確手機門號");
                    coverLanguage.Add(72, "手機可以使用");
                    coverLanguage.Add(73, "驗證碼發送成功,請查詢手機");
                    // Numbers 93 to 95 are the generic dialog title and button texts. In this set,
                    // 94 and 95 end with a trailing space that is kept as part of the value.
                    coverLanguage.Add(74, "手機門號不正確");
                    coverLanguage.Add(75, "請先登入後再綁定帳號");
                    coverLanguage.Add(76, "綁定成功");
                    // Numbers 96 to 106 report network and resource-version problems during
                    // startup. 99 and 100 contain newline escapes, so they display on more than
                    // one line.
                    coverLanguage.Add(77, "無");
                    coverLanguage.Add(78, "鑽石");
                    coverLanguage.Add(79, "結拜");
                    coverLanguage.Add(80, "仇人");
                    coverLanguage.Add(81, "普通成員");
                    coverLanguage.Add(82, "長老");
                    coverLanguage.Add(83, "會長");
                    coverLanguage.Add(84, "戰士");
                    coverLanguage.Add(85, "射手");
                    coverLanguage.Add(86, "法師");
                    coverLanguage.Add(87, "區");
                    // Numbers 107, 108 and 110 to 112 each take one argument at {0}, while 109
                    // takes two, at {0} and {1}. Formatting 109 with only one argument makes
                    // string.Format throw FormatException.
                    coverLanguage.Add(88, "體力已經完全恢複了，是時候大開殺戒了。");
                    coverLanguage.Add(89, "團長，體力禮包送到，今天也要加油哦！");
                    coverLanguage.Add(90, "團長，帶上您的體力禮包，繼續冒險吧~");
                    coverLanguage.Add(91, "團長大人，您有新的體力禮包哦！");
                    coverLanguage.Add(92, "親，妹子還在等著你哦！求摸頭哦！");
                    coverLanguage.Add(93, "提示");
                    coverLanguage.Add(94, "確定 ");
                    // {0:0.0} prints a numeric argument with exactly one decimal place, so 12.345
                    // becomes 12.3 and 5 becomes 5.0. A string argument is inserted as it is,
                    // because the numeric format does not apply to strings.
                    coverLanguage.Add(95, "返回 ");
                    coverLanguage.Add(96, "請檢查網路後重試 ");
                    // Numbers 116 and 117 are two-line notices split by a newline escape. In the
                    // English and Korean sets both keys still exist but hold empty text.
                    coverLanguage.Add(97, "檢查到網路信號較差,請檢查網路!");
                    coverLanguage.Add(98, "檢測到新版本，更多新功能，點擊返回【下載】");
                    // Numbers 118 to 127 are character names, each followed by a line. 126 and 127
                    // have no name entry of their own and follow 125 in the sequence.
                    coverLanguage.Add(99, "網路受限，是否重連?\n(選擇\"返回\"退出遊戲)");
                    coverLanguage.Add(100, "正請求網路，判斷資源版本，請稍後。\n");
                    coverLanguage.Add(101, "解析素材中...");
                    coverLanguage.Add(102, "網路受限制，請檢查本地網路後再試");
                    coverLanguage.Add(103, "資源版本文件不存在，請聯系客服");
                    coverLanguage.Add(104, "資源版本文件解析出錯，請聯系客服");
                    coverLanguage.Add(105, "解釋資源出錯，請聯系客服");
                    coverLanguage.Add(106, "加載資源分包出錯，請聯系客服");
                    coverLanguage.Add(107, "本地代碼:({0}), 資源大小列表異常!)");
                    coverLanguage.Add(108, "本地代碼:({0}), 更新列表異常!)");
                    // Numbers 128 to 132 are loading and update progress texts. 128 and 132 carry
                    // identical text in every one of the four sets.
                    coverLanguage.Add(109, "不跟包:::URL:{0},Error::{1}");
                    // Only this set leaves 129 empty; the other three sets hold a loading message
                    // under this number.
                    coverLanguage.Add(110, "本地代碼:({0}), 獲取本地資源異常!)");
                    coverLanguage.Add(111, "本地代碼:({0}), 網路資源下載失敗(1)!)");
                    coverLanguage.Add(112, "本地代碼:({0}), 加載資源異常!)");
                    coverLanguage.Add(113, "部份資源下載失敗，確認重新下載失敗的資源！或重新啓動遊戲");
                    coverLanguage.Add(114, "有新的遊戲版本({0:0.0}M)，建議在無線網路下更新(選擇[返回]則退出遊戲)");
                    coverLanguage.Add(115, "重試 ");
                    coverLanguage.Add(116, "抵制不良遊戲 拒絕盜版遊戲 注意自我保護 謹防上當受騙\n適度遊戲益腦 沈迷遊戲傷身 合理安排時間 享受健康生活");
                    coverLanguage.Add(117, "批準文號:新廣出審[2017]779號   出版物號:ISBN 978-7-7979-4398-7\n遊戲著作權人: 樣例工作室 出版服務單位: 樣例發行方");
                    coverLanguage.Add(118, "光明大將軍");
                    coverLanguage.Add(119, "大家絕不能後退！");
                    coverLanguage.Add(120, "影夜");
                    coverLanguage.Add(121, "豈可讓你們在此亂來！");
                    coverLanguage.Add(122, "幻兒");
                    coverLanguage.Add(123, "一口氣消滅魔王吧！");
                    coverLanguage.Add(124, "紅魔王");
                    coverLanguage.Add(125, "這就是我的力量！！");
                    coverLanguage.Add(126, "試試這個吧！");
                    coverLanguage.Add(127, "不！我不可能被打敗的！");
                    coverLanguage.Add(128, "正在下載最新版本更新文件...");
                    coverLanguage.Add(129, string.Empty);
                    coverLanguage.Add(130, "今日不再提醒");
                    coverLanguage.Add(131, "正在解壓本地資源...(解壓不會消耗網路流量)");
                    coverLanguage.Add(132, "正在下載最新版本更新文件...");
                    coverLanguage.Add(133, "修改");
                    // Numbers 135 to 152 above are account, password and email error messages. 153
                    // is a yes/no confirmation that the caller shows with its own buttons.
                    coverLanguage.Add(134, "本地網絡超時");        coverLanguage.Add(135, "請先登入");
                    // The prompt is split into lines with carriage-return/newline escapes and
                    // takes the update size through {0:0.0}, formatted the same way as 114.
                    coverLanguage.Add(136, "請輸入用戶名");
                    coverLanguage.Add(137, "請輸入密碼!");
                    coverLanguage.Add(138, "用戶不存在!");
                    coverLanguage.Add(139, "密碼錯誤!");
                    coverLanguage.Add(140, "須由字母、數字組合而成(4-12位)");
                    coverLanguage.Add(141, "賬號必須大于4個字符!");
                    coverLanguage.Add(142, "賬號必須小于12個字符!");
                    coverLanguage.Add(143, "郵箱格式錯誤!");
                    coverLanguage.Add(144, "用戶已經存在!");
                    coverLanguage.Add(145, "郵箱已經被注冊，請換一個吧");
                    coverLanguage.Add(146, "請輸入郵箱!");
                    coverLanguage.Add(147, "新郵箱已經綁定過!");
                    coverLanguage.Add(148, "60秒後再試!");
                    coverLanguage.Add(149, "驗證碼已經發送,請到郵箱查詢");
                    coverLanguage.Add(150, "請輸入正確驗證碼");
                    coverLanguage.Add(151, "帳號未綁定郵箱");
                    coverLanguage.Add(152, "帳號未綁定手機");
                    coverLanguage.Add(153, "是否登出遊戲？");
                    coverLanguage.Add(154, "檢測到當前有新的遊戲版本，是否安裝更新包？\r\n更新下載需要消耗{0:0.0}M流量，建議在無線網絡環境下進行更新。\r\n(選擇\"取消\"則退出遊戲)");
                }
                else if (VersionInit.Instance.versionVo.languageType == VersionEnum.LanguageType.zh_CN)
                {//简体
                    // Simplified Chinese set, with the same numbering as the other sets. Its texts
                    // for 81 to 86 match the initial literals of GUILD_DUTY and CAREER.
                    coverLanguage.Add(1, "切换帐号");
                    coverLanguage.Add(2, "服务器列表");
                    coverLanguage.Add(3, "点击选区");
                    coverLanguage.Add(4, "上次登录:");
                    coverLanguage.Add(5, "未选");
                    coverLanguage.Add(6, "游戏注册");
                    coverLanguage.Add(7, "游客登录");
                    coverLanguage.Add(8, "公告");
                    coverLanguage.Add(9, "登录帐号");
                    coverLanguage.Add(10, "账  号:");
                    coverLanguage.Add(11, "密  码:");
                    coverLanguage.Add(12, "请输入手机号或者帐号");
                    coverLanguage.Add(13, "记住密码");
                    coverLanguage.Add(14, "忘记密码?");
                    coverLanguage.Add(15, "登录");
                    coverLanguage.Add(16, "注册新账号");
                    coverLanguage.Add(17, "确定密码:");
                    coverLanguage.Add(18, "我已仔细阅读并同意");
                    coverLanguage.Add(19, "《游戏用户服务条款》");
                    coverLanguage.Add(20, "找回密码 ");
                    coverLanguage.Add(21, "发送到邮箱");
                    coverLanguage.Add(22, "发送到手机");
                    coverLanguage.Add(23, "验证方式:");
                    coverLanguage.Add(24, "手机注册后可使用手机号直接登陆.");
                    coverLanguage.Add(25, "新的密码: ");
                    coverLanguage.Add(26, "请输入要找回的帐号或手机号");
                    coverLanguage.Add(27, "请选择验证方式");
                    coverLanguage.Add(28, "请输入收到的验证码");
                    coverLanguage.Add(29, "请输入新的用户密码");
                    // Numbers 30 to 46 here mirror the Traditional Chinese registration labels
                    // number for number, so UI code can switch sets without remapping.
                    coverLanguage.Add(30, "手机快注");
                    coverLanguage.Add(31, "手机号码:");
                    coverLanguage.Add(32, "验证码:");
                    coverLanguage.Add(33, "设置密码:");
                    coverLanguage.Add(34, "发送验证码");
                    coverLanguage.Add(35, "跳 过");
                    coverLanguage.Add(36, "注 册");
                    coverLanguage.Add(37, "请输入您的手机号码（11位）");
                    coverLanguage.Add(38, "请输入手机收到的4位验证码");
                    coverLanguage.Add(39, "请快速设置您的密码");
                    coverLanguage.Add(40, "手机注册");
                    coverLanguage.Add(41, "帐号注册");
                    coverLanguage.Add(42, "须由字母、数字组合而成(4-12位)");
                    coverLanguage.Add(43, "字母、数字、符号组成，最短6位，区分大小写");
                    coverLanguage.Add(44, "请再次输入您的密码");
                    coverLanguage.Add(45, "用于找回您的账号密码 (可选)");
                    coverLanguage.Add(46, "还可获得");
                    coverLanguage.Add(47, "版本号:");
                    coverLanguage.Add(48, "确认删除帐号{0}吗?");
                    coverLanguage.Add(49, "账号长度不小于4个字符");
                    coverLanguage.Add(50, "密码长度不小于6个字符");
                    coverLanguage.Add(51, "2次密码不一致");
                    coverLanguage.Add(52, "请先同意《游戏用户服务条款》");
                    coverLanguage.Add(53, "账号可以使用");                    //账号验证
                    coverLanguage.Add(54, "网络检验失败");
                    coverLanguage.Add(55, "请输入6位以上密码字符");
                    coverLanguage.Add(56, "密码不一致");
                    coverLanguage.Add(57, "用于找回您的账号密码 (可选)");
                    coverLanguage.Add(58, "邮箱格式不正确");                  //邮箱验证
                    coverLanguage.Add(59, "邮箱可以注册");
                    coverLanguage.Add(60, "发送成功，请查看已绑定邮箱");         //找回密码
                    coverLanguage.Add(61, "发送成功,请查看已绑定手机");
                    coverLanguage.Add(62, " 秒");
                    coverLanguage.Add(63, "重新发送");
                    coverLanguage.Add(64, "账号长度不小于6个字符");
                    coverLanguage.Add(65, "请输入4位验证码");                     //找回密码
                    coverLanguage.Add(66, "修改成功");
                    coverLanguage.Add(67, "请输入正确的账号或手机号");
                    coverLanguage.Add(68, "用户存在");
                    coverLanguage.Add(69, "验证码正确");                       //找回密码
                    coverLanguage.Add(70, "数据格式有问题，请重启游戏!");
                    coverLanguage.Add(71, "请输入正确手机号码");
                    coverLanguage.Add(72, "手机可以使用");
                    coverLanguage.Add(73, "验证码发送成功,请查询手机");
                    coverLanguage.Add(74, "手机号码不正确");
                    coverLanguage.Add(75, "请先登录后再绑定帐号");
                    coverLanguage.Add(76, "绑定成功");
                    coverLanguage.Add(77, "无");
                    coverLanguage.Add(78, "钻石");
                    coverLanguage.Add(79, "结拜");
                    coverLanguage.Add(80, "仇人");
                    coverLanguage.Add(81, "普通成员");
                    coverLanguage.Add(82, "长老");
                    coverLanguage.Add(83, "会长");
                    coverLanguage.Add(84, "战士");
                    coverLanguage.Add(85, "射手");
                    coverLanguage.Add(86, "法师");
                    coverLanguage.Add(87, "区");
                    coverLanguage.Add(88, "体力已经完全恢复了，是时候大开杀戒了。");
                    coverLanguage.Add(89, "团长，体力礼包送到，今天也要加油哦！");
                    coverLanguage.Add(90, "团长，带上您的体力礼包，继续冒险吧~");
                    coverLanguage.Add(91, "团长大人，您有新的体力礼包哦！");
                    coverLanguage.Add(92, "亲，妹子还在等着你哦！求摸头哦！");
                    coverLanguage.Add(93, "提示");
                    coverLanguage.Add(94, "确定 ");
                    coverLanguage.Add(95, "返回 ");
                    coverLanguage.Add(96, "请检查网络后重试 ");
                    coverLanguage.Add(97, "检查到网络信号较差,请检查网络!");
                    coverLanguage.Add(98, "检测到新版本，更多新功能，点击返回【下载】");
                    coverLanguage.Add(99, "网络受限，是否重连?\n(选择\"返回\"退出游戏)");
                    coverLanguage.Add(100, "正请求网络，判断资源版本，请稍后。\n");
                    coverLanguage.Add(101, "解析素材中...");
                    coverLanguage.Add(102, "网络受限制，请检查本地网络后再试");
                    coverLanguage.Add(103, "资源版本文件不存在，请联系客服");
                    coverLanguage.Add(104, "资源版本文件解析出错，请联系客服");
                    coverLanguage.Add(105, "解释资源出错，请联系客服");
                    coverLanguage.Add(106, "加载资源分包出错，请联系客服");
                    coverLanguage.Add(107, "本地代码:({0}), 资源大小列表异常!)");
                    coverLanguage.Add(108, "本地代码:({0}), 更新列表异常!)");
                    coverLanguage.Add(109, "不跟包:::URL:{0},Error::{1}");
                    coverLanguage.Add(110, "本地代码:({0}), 获取本地资源异常!)");
                    coverLanguage.Add(111, "本地代码:({0}), 网络资源下载失败(1)!)");
                    coverLanguage.Add(112, "本地代码:({0}), 加载资源异常!)");
                    coverLanguage.Add(113, "部份资源下载失败，确认重新下载失败的资源！或重新启动游戏");
                    coverLanguage.Add(114, "有新的游戏版本({0:0.0}M)，建议在无线网络下更新(选择[返回]则退出游戏)");
                    coverLanguage.Add(115, "重试 ");
                    coverLanguage.Add(116, "抵制不良游戏 拒绝盗版游戏 注意自我保护 谨防上当受骗\n适度游戏益脑 沉迷游戏伤身 合理安排时间 享受健康生活");
                    coverLanguage.Add(117, "批准文号:新广出审[2017]779号   出版物号:ISBN 978-7-7979-4398-7\n游戏著作权人: 样例工作室 出版服务单位: 样例发行方");
                    coverLanguage.Add(118, "光明大将军");
                    coverLanguage.Add(119, "大家绝不能后退！");
                    coverLanguage.Add(120, "影夜");
                    coverLanguage.Add(121, "岂可让你们在此乱来！");
                    coverLanguage.Add(122, "幻儿");
                    coverLanguage.Add(123, "一口气消灭魔王吧！");
                    coverLanguage.Add(124, "红魔王");
                    coverLanguage.Add(125, "这就是我的力量！！");
                    coverLanguage.Add(126, "试试这个吧！");
                    coverLanguage.Add(127, "不！我不可能被打败的！");
                    coverLanguage.Add(128, "正在下载最新版本更新文件...");
                    // Unlike the Traditional Chinese set, 129 holds a two-line loading message
                    // here.
                    coverLanguage.Add(129, "精彩的冒险马上开始，请您稍等片刻\n正在为您加载一场史诗级战役（不消耗流量）");
                    coverLanguage.Add(130, "今日不再提醒");
                    coverLanguage.Add(131, "正在解压本地资源...(解压不会消耗网络流量)");
                    coverLanguage.Add(132, "正在下载最新版本更新文件...");
                    coverLanguage.Add(133, "修改");
                    // Two Add calls share this line; 135 is still a separate entry with its own
                    // key.
                    coverLanguage.Add(134, "本地网络超时");        coverLanguage.Add(135, "请先登录");
                    coverLanguage.Add(136, "请输入用户名");
                    coverLanguage.Add(137, "请输入密码!");
                    coverLanguage.Add(138, "用户不存在!");
                    coverLanguage.Add(139, "密码错误!");
                    coverLanguage.Add(140, "须由字母、数字组合而成(4-12位)");
                    coverLanguage.Add(141, "账号必须大于4个字符!");
                    coverLanguage.Add(142, "账号必须小于12个字符!");
                    coverLanguage.Add(143, "邮箱格式错误!");
                    coverLanguage.Add(144, "用户已经存在!");
                    coverLanguage.Add(145, "邮箱已经被注册，请换一个吧");
                    coverLanguage.Add(146, "请输入邮箱!");
                    coverLanguage.Add(147, "新邮箱已经绑定过!");
                    coverLanguage.Add(148, "60秒后再试!");
                    coverLanguage.Add(149, "验证码已经发送,请到邮箱查询");
                    coverLanguage.Add(150, "请输入正确验证码");
                    coverLanguage.Add(151, "帐号未绑定邮箱");
                    coverLanguage.Add(152, "帐号未绑定手机");
                    // The confirmation text for 153 is worded here as exiting the game rather than
                    // logging out.
                    coverLanguage.Add(153, "是否退出游戏？");
                    coverLanguage.Add(154, "检测到当前有新的游戏版本，是否安装更新包？\r\n更新下载需要消耗{0:0.0}M流量，建议在无线网络环境下进行更新。\r\n(选择\"取消\"则退出游戏)");
                }
                else if (VersionInit.Instance.versionVo.languageType == VersionEnum.LanguageType.en )
                {
                    // English set. Some numbers share text: 28 and 29 are identical, as are 30 and
                    // 40, and 6, 36 and 41. Every number from 1 to 154 is still added, so indexer
                    // lookups for any of them succeed.
                    coverLanguage.Add(1, "Switch User");
                    coverLanguage.Add(2, "Server List");
                    coverLanguage.Add(3, "Select Server");
                    coverLanguage.Add(4, "Last Login: ");
                    coverLanguage.Add(5, "Unselected");
                    coverLanguage.Add(6, "Register");
                    coverLanguage.Add(7, "Guest Login");
                    coverLanguage.Add(8, "Notice");
                    coverLanguage.Add(9, "Login");
                    coverLanguage.Add(10, "Username:");
                    coverLanguage.Add(11, "Password:");
                    coverLanguage.Add(12, "Enter Username");
                    coverLanguage.Add(13, "Remember Password");
                    coverLanguage.Add(14, "Forgot?");
                    coverLanguage.Add(15, "Login");
                    coverLanguage.Add(16, "New User");
                    coverLanguage.Add(17, "Re-type:");
                    coverLanguage.Add(18, "Read and Accept");
                    coverLanguage.Add(19, "User Agreement");
                    coverLanguage.Add(20, "Reset Password");
                    coverLanguage.Add(21, "Send to Email");
                    coverLanguage.Add(22, "Send to Phone");
                    coverLanguage.Add(23, "Verification:");
                    coverLanguage.Add(24, "Register a game account to sign in");
                    coverLanguage.Add(25, "New Password:");
                    coverLanguage.Add(26, "Enter Username:");
                    coverLanguage.Add(27, "Select");
                    coverLanguage.Add(28, "Enter verification code");
                    // Same text as 28, so a screen that shows both 28 and 29 will show the same
                    // prompt twice in English.
                    coverLanguage.Add(29, "Enter verification code");
                    coverLanguage.Add(30, "Cellphone Register");
                    coverLanguage.Add(31, "Phone No.:");
                    coverLanguage.Add(32, "Veri. Code:");
                    coverLanguage.Add(33, "Set Password:");
                    coverLanguage.Add(34, "Send Code");
                    coverLanguage.Add(35, "Skip");
                    coverLanguage.Add(36, "Register");
                    coverLanguage.Add(37, "Enter Cellphone No. (11 digits)");
                    coverLanguage.Add(38, "Enter 4 digits verification code");
                    coverLanguage.Add(39, "Enter Password");
                    coverLanguage.Add(40, "Cellphone Register");
                    coverLanguage.Add(41, "Register");
                    coverLanguage.Add(42, "4 to 12 characters, Letters or Numbers only");
                    coverLanguage.Add(43, "Case sensitive, Letters or Numbers, 6+ characters");
                    coverLanguage.Add(44, "Enter password again to confirm");
                    coverLanguage.Add(45, "Used to retrieve your password");
                    coverLanguage.Add(46, "Get");
                    coverLanguage.Add(47, "Version:");
                    coverLanguage.Add(48, "Delete account {0}? Irreversible.");
                    coverLanguage.Add(49, "Username must be 4 characters or longer");
                    coverLanguage.Add(50, "Password must be 6 characters or longer");
                    coverLanguage.Add(51, "Two new passwords do not match, try again.");
                    coverLanguage.Add(52, "Please agree to User Agreement first.");
                    coverLanguage.Add(53, "Username available");
                    coverLanguage.Add(54, "Network issue, check and try again");
                    coverLanguage.Add(55, "Please use 6 or more characters for password");
                    coverLanguage.Add(56, "New Passwords do not match");
                    coverLanguage.Add(57, "Used to retrieve your password");
                    coverLanguage.Add(58, "Incorrect Email format");
                    coverLanguage.Add(59, "Email available");
                    coverLanguage.Add(60, "Sent. Please check linked Email.");
                    coverLanguage.Add(61, "Sent. Please check linked Cellphone.");
                    coverLanguage.Add(62, " Sec");
                    coverLanguage.Add(63, "Resend");
                    coverLanguage.Add(64, "Username must be 6 characters or longer");
                    coverLanguage.Add(65, "Enter 4 digits verification code");
                    coverLanguage.Add(66, "Successfully changed!");
                    coverLanguage.Add(67, "Enter correct username");
                    coverLanguage.Add(68, "Username already exists");
                    coverLanguage.Add(69, "Successfully verified!");
                    coverLanguage.Add(70, "Data error, please close and restart the game!");
                    coverLanguage.Add(71, "Enter correct Cellphone No.");
                    coverLanguage.Add(72, "Cellphone No. available");
                    coverLanguage.Add(73, "Verification Code sent, check cellphone.");
                    coverLanguage.Add(74, "Incorrect Cellphone No.");
                    coverLanguage.Add(75, "Please login before linking");
                    coverLanguage.Add(76, "Cellphone Linked");
                    coverLanguage.Add(77, "None");
                    coverLanguage.Add(78, "Gems");
                    coverLanguage.Add(79, "Pal");
                    coverLanguage.Add(80, "Foe");
                    coverLanguage.Add(81, "Member");
                    coverLanguage.Add(82, "Elder");
                    coverLanguage.Add(83, "Leader");
                    coverLanguage.Add(84, "Fighter");
                    coverLanguage.Add(85, "Archer");
                    coverLanguage.Add(86, "Mage");
                    // A single space rather than a word, so the value is present but shows as
                    // blank space wherever it is concatenated.
                    coverLanguage.Add(87, " ");		
                    coverLanguage.Add(88, "AP fully recovered! It's time to roll again.");
                    coverLanguage.Add(89, "Master, free AP is ready to collect, come now!");
                    coverLanguage.Add(90, "Master, get your free AP now to continue the adventure!");
                    coverLanguage.Add(91, "Master, free AP is here, and your team awaits!");
                    coverLanguage.Add(92, "Master, maids miss you, please come visit them!");
                    coverLanguage.Add(93, "Info");
                    coverLanguage.Add(94, "Ok");
                    coverLanguage.Add(95, "Return");
                    coverLanguage.Add(96, "Please check network connection and try again.");
                    coverLanguage.Add(97, "Weak network signal, please check.");
                    coverLanguage.Add(98, "New version detected, more fun, click Return to Download.");
                    coverLanguage.Add(99, "Network disconnected, reconnected now? \n(or tap \"Return\" to exit game)");
                    coverLanguage.Add(100, "Checking game version, please wait…\n");
                    coverLanguage.Add(101, "Preparing game resources…");
                    coverLanguage.Add(102, "Cannot connect to the internet, please check then try again.");
                    coverLanguage.Add(103, "Resource file not found, please uninstall and re-install.");
                    coverLanguage.Add(104, "Resource file extracting failed, please uninstall and re-install.");
                    coverLanguage.Add(105, "Resource extracting error, please uninstall and re-install.");
                    coverLanguage.Add(106, "Failed to load resources file, grant permission or re-install.");
                    coverLanguage.Add(107, "Local code:({0}), resources size table error!)");
                    coverLanguage.Add(108, "Local code:({0}), update table error!)");
                    coverLanguage.Add(109, "No Package:::URL:{0},Error::{1}");
                    coverLanguage.Add(110, "Local code:({0}), failed to retrieve local resources!)");
                    coverLanguage.Add(111, "Local code:({0}), failed to download network resources(1)!)");
                    coverLanguage.Add(112, "Local code:({0}), failed to load resources(1)!)");
                    coverLanguage.Add(113, "Partial resources download failed, please restart or re-install game.");
                    coverLanguage.Add(114, "New game version available({0:0.0}M), suggest update under Wi-Fi connection (Tap [Return] to exit game without updating)");
                    coverLanguage.Add(115, "Retry ");
                    // Empty notices for 116 and 117. The keys exist so that lookups do not throw,
                    // but the notices show no text.
                    coverLanguage.Add(116, "");
                    coverLanguage.Add(117, "");
                    coverLanguage.Add(118, "Athena");
                    coverLanguage.Add(119, "This is our last stand!");
                    coverLanguage.Add(120, "Nightingale");
                    coverLanguage.Add(121, "For everyone we hold dear!");
                    coverLanguage.Add(122, "Denaris");
                    coverLanguage.Add(123, "Your destructions end here!");
                    coverLanguage.Add(124, "Demon King");
                    coverLanguage.Add(125, "You reached me, but it will be in vain!");
                    coverLanguage.Add(126, "Bow to my power and die!");
                    coverLanguage.Add(127, "No…cannot…I will not be destroyed!");
                    coverLanguage.Add(128, "Downloading files and updating the game…");
                    // Two-line loading message split by a newline escape, matching the role of 129
                    // in the Simplified Chinese and Korean sets.
                    coverLanguage.Add(129, "Your epic adventure will begin soon…\nLet's remember the heroes of the last great war…");
                    coverLanguage.Add(130, "Don't show today");
                    coverLanguage.Add(131, "Preparing game files…(no data usage)");
                    coverLanguage.Add(132, "Downloading files and updating the game…");
                    coverLanguage.Add(133, "changed");
                    coverLanguage.Add(134, "Network timed out, please check the connection.");
                    coverLanguage.Add(135, "Please login");
                    coverLanguage.Add(136, "Enter username");
                    coverLanguage.Add(137, "Enter password");
                    coverLanguage.Add(138, "Username doesn't exist!");
                    coverLanguage.Add(139, "Incorrect password!");
                    coverLanguage.Add(140, "Between 4-12 characters, Letters or Numbers only");
                    coverLanguage.Add(141, "Username must contain 4 or more characters.");
                    coverLanguage.Add(142, "Username must contain 12 or fewer characters.");
                    coverLanguage.Add(143, "Incorrect email address format.");
                    coverLanguage.Add(144, "Username already exists!");
                    coverLanguage.Add(145, "The email is already linked to another username.");
                    coverLanguage.Add(146, "Enter email");
                    coverLanguage.Add(147, "Email is already linked.");
                    coverLanguage.Add(148, "Please try again after 60 seconds.");
                    coverLanguage.Add(149, "Verification code sent to email, please check.");
                    coverLanguage.Add(150, "Enter correct verification code from the email.");
                    coverLanguage.Add(151, "Username is not linked to an email.");
                    coverLanguage.Add(152, "Username is not linked to any Phone number.");
                    coverLanguage.Add(153, "Whether to log out of the game？");
                    // Same placeholder {0:0.0} as the other sets. The text follows it with MB,
                    // where the other sets write M.
                    coverLanguage.Add(154, "New update files needed, download now?\r\nThe update size is {0:0.0}MB, it's recommended to connect to a Wi-Fi network.\r\n(Cancel will exit the game)");
                }
                else if (VersionInit.Instance.versionVo.languageType == VersionEnum.LanguageType.ko)
                {
                    // Korean set with the same numbering 1 to 154. The trailing comments on 53,
                    // 58, 60, 65 and 69 are the same group tags that appear beside those numbers
                    // in the Chinese sets.
                    coverLanguage.Add(1, "계정 변경");
                    coverLanguage.Add(2, "서버 리스트");
                    coverLanguage.Add(3, "서버 선택");
                    coverLanguage.Add(4, "지난번 로그인:");
                    coverLanguage.Add(5, "미선택");
                    coverLanguage.Add(6, "게임 회원가입");
                    coverLanguage.Add(7, "게스트 로그인");
                    coverLanguage.Add(8, "공지");
                    coverLanguage.Add(9, "로그인 계정");
                    coverLanguage.Add(10, "계  정:");
                    coverLanguage.Add(11, "비밀번호:");
                    coverLanguage.Add(12, "휴대폰번호 또는 계정을 입력하세요");
                    coverLanguage.Add(13, "비밀번호 저장 ");
                    coverLanguage.Add(14, "비밀번호를 잊었습니까?");
                    coverLanguage.Add(15, "로그인");
                    coverLanguage.Add(16, "새계정 회원가입 ");
                    coverLanguage.Add(17, "비밀번호 확인:");
                    coverLanguage.Add(18, "내용을 확인했고 이에 동의합니다");
                    coverLanguage.Add(19, "<게임 이용자 서비스 조항>");
                    coverLanguage.Add(20, "비밀번호 찾기 ");
                    coverLanguage.Add(21, "이메일로 발송되었습니다");
                    coverLanguage.Add(22, "휴대폰으로 발송되었습니다");
                    coverLanguage.Add(23, "인증방식:");
                    coverLanguage.Add(24, "휴대폰으로 회원가입 후, 휴대폰번호로 로그인할 수 있습니다.");
                    coverLanguage.Add(25, "새 비밀번호 : ");
                    coverLanguage.Add(26, "찾으려는 계정 또는 휴대폰번호를 입력하세요");
                    coverLanguage.Add(27, "인증방식을 선택하세요");
                    coverLanguage.Add(28, "받은 인증번호를 입력하세요");
                    coverLanguage.Add(29, "새로운 유저 비밀번호를 입력하세요");
                    coverLanguage.Add(30, "휴대폰 간편 가입");
                    coverLanguage.Add(31, "휴대폰 번호");
                    coverLanguage.Add(32, "인증번호:");
                    coverLanguage.Add(33, "비밀번호 설정 :");
                    coverLanguage.Add(34, "인증번호 보내기");
                    coverLanguage.Add(35, "스킵");
                    coverLanguage.Add(36, "회원가입");
                    coverLanguage.Add(37, "휴대폰번호를 입력하세요(11자리)");
                    coverLanguage.Add(38, "휴대폰에 도착한 인증번호 4자리를 입력하세요");
                    coverLanguage.Add(39, "서둘러 비밀번호를 설정하세요");
                    coverLanguage.Add(40, "휴대폰 회원가입");
                    coverLanguage.Add(41, "계정 회원가입");
                    coverLanguage.Add(42, "글자와 숫자를 조합해 입력하세요(4-12자리)");
                    coverLanguage.Add(43, "글자, 숫자, 특수부호 조합. 최소 6자리. 대,소문자 구분");
                    coverLanguage.Add(44, "비밀번호를 다시 한번 입력하세요");
                    coverLanguage.Add(45, "계정 비밀번호 찾기에 사용됩니다 (선택)");
                    coverLanguage.Add(46, "획득 가능");
                    coverLanguage.Add(47, "버전번호:");
                    coverLanguage.Add(48, "계정 {0}(을)를 삭제하시겠습니까?");
                    coverLanguage.Add(49, "계정 길이는 4글자 이상이어야 합니다");
                    coverLanguage.Add(50, "비밀번호 길이는 6글자 이상이어야 합니다");
                    coverLanguage.Add(51, "두 비밀번호가 일치하지 않습니다");
                    coverLanguage.Add(52, "먼저 <게임 이용자 서비스 조항>에 동의하세요");
                    coverLanguage.Add(53, "사용할 수 있는 계정입니다");								  //账号验证
                    coverLanguage.Add(54, "네트워크 검사 실패");
                    coverLanguage.Add(55, "6자리 이상으로 된 비밀번호를 입력하세요");
                    coverLanguage.Add(56, "비밀번호가 일치하지 않습니다");
                    coverLanguage.Add(57, "계정 비밀번호 찾기에 사용됩니다 (선택)");
                    coverLanguage.Add(58, "이메일 형식이 잘못되었습니다");				  //邮箱验证
                    coverLanguage.Add(59, "이메일로 회원가입할 수 있습니다");
                    coverLanguage.Add(60, "보내기 성공,연동된 이메일을 확인하세요 ");   //找回密码
                    coverLanguage.Add(61, "보내기 성공,연동된 휴대폰을 확인하세요");
                    coverLanguage.Add(62, " 초");
                    coverLanguage.Add(63, "재발송");
                    coverLanguage.Add(64, "계정 길이는 6글자 이상이어야 합니다");
                    coverLanguage.Add(65, "인증번호 4자리를 입력하세요");                //找回密码
                    coverLanguage.Add(66, "변경 성공");
                    coverLanguage.Add(67, "계정 또는 휴대폰번호를 정확히 입력하세요");
                    coverLanguage.Add(68, "존재하는 유저입니다");
                    coverLanguage.Add(69, "인증번호를 확인했습니다");					//找回密码
                    coverLanguage.Add(70, "데이터 형식에 문제가 있습니다. 게임을 다시 시작하세요!");
                    coverLanguage.Add(71, "휴대폰번호를 정확히 입력하세요");
                    coverLanguage.Add(72, "휴대폰을 사용할 수 있습니다");
                    coverLanguage.Add(73, "인증번호 보내기 성공, 휴대폰을 확인하세요");
                    coverLanguage.Add(74, "휴대폰번호가 잘못되었습니다");
                    coverLanguage.Add(75, "먼저 로그인한 뒤, 계정에 연동하세요");
                    coverLanguage.Add(76, "연동성공");
                    coverLanguage.Add(77, "없음");
                    coverLanguage.Add(78, "다이아");
                    coverLanguage.Add(79, "친구");
                    coverLanguage.Add(80, "원수");
                    coverLanguage.Add(81, "일반 길드원");
                    coverLanguage.Add(82, "장로");
                    coverLanguage.Add(83, "길드장");
                    coverLanguage.Add(84, "전사");
                    coverLanguage.Add(85, "궁수");
                    coverLanguage.Add(86, "마법사");
                    // The label for 87 is a full word in this set, where the English set uses a
                    // single space.
                    coverLanguage.Add(87, "서버");
                    coverLanguage.Add(88, "체력이 모두 회복되었습니다.다시 모험을 시작하세요.");
                    coverLanguage.Add(89, "대장, 체력 선물팩이 도착했어요. 오늘도 힘내세요!");
                    coverLanguage.Add(90, "대장, 체력 선물팩과 함께 모험을 계속하세요~");
                    coverLanguage.Add(91, "대장님, 새 체력 선물팩이 있어요!");
                    coverLanguage.Add(92, "메이드가 기다리고 있어요! 머리를 쓰다듬어주세요!");
                    coverLanguage.Add(93, "알림");
                    coverLanguage.Add(94, "확인 ");
                    coverLanguage.Add(95, "돌아가기 ");
                    coverLanguage.Add(96, "네트워크 확인 후 다시 시도하세요 ");
                    coverLanguage.Add(97, "네트워크 신호가 약합니다. 네트워크를 확인하세요");
                    coverLanguage.Add(98, "새로운 기능이 추가된 새 버전이 있습니다. 돌아가기를 클릭해 【다운로드】하세요");
                    coverLanguage.Add(99, "네트워크가 끊겼습니다. 다시 연결하시겠습니까?\n(선택\"돌아가기\"게임 나가기)");
                    coverLanguage.Add(100, "네트워크 요청 중, 리소스 버전 확인, 잠시만 기다리세요.\n");
                    coverLanguage.Add(101, "리소스 분석 중...");
                    coverLanguage.Add(102, "네트워크가 끊겼습니다. 로컬 네트워크 확인 후 다시 시도하세요");
                    coverLanguage.Add(103, "리소스 파일을 찾을 수 없습니다. 고객센터에 연락하세요");
                    coverLanguage.Add(104, "리소스 파일 분석 오류. 고객센터에 연락하세요");
                    coverLanguage.Add(105, "리소스 분석 오류. 고객센터에 연락하세요");
                    coverLanguage.Add(106, "자원패키지 로딩 오류. 고객센터에 연락하세요");
                    coverLanguage.Add(107, "로컬 코드:({0}), 리소스 사이즈 리스트 에러!)");
                    coverLanguage.Add(108, "로컬 코드:({0}), 업데이트 리스트 에러!)");
                    coverLanguage.Add(109, "패키지 없음:::URL:{0},Error::{1}");
                    coverLanguage.Add(110, "로컬 코드:({0}), 로컬 리소스 받기 에러!)");
                    coverLanguage.Add(111, "로컬 코드:({0}), 네트워크 리소스 다운로드 실패(1)!)");
                    coverLanguage.Add(112, "로컬 코드:({0}), 리소스 로딩 에러!)");
                    coverLanguage.Add(113, "일부 리소스 다운로드 실패, 리소스를 다시 다운로드하세요! 또는 게임을 다시 활성화하세요");
                    coverLanguage.Add(114, "새 게임 버전({0:0.0}M)이 있습니다. Wi-Fi 환경에서 업데이트하세요([돌아가기] 선택 시, 게임에서 나갑니다)");
                    coverLanguage.Add(115, "다시 시도하세요 ");
                    // Empty notices for 116 and 117, as in the English set; the keys are still
                    // present.
                    coverLanguage.Add(116, "");
                    coverLanguage.Add(117, "");
                    coverLanguage.Add(118, "광명 대장군");
                    coverLanguage.Add(119, "절대 후퇴하면 안돼!");
                    coverLanguage.Add(120, "영야");
                    coverLanguage.Add(121, "너가 함부로하게 내둘순 없지!");
                    coverLanguage.Add(122, "환아");
                    coverLanguage.Add(123, "마왕을 단숨에 소멸하자!");
                    coverLanguage.Add(124, "홍마왕");
                    coverLanguage.Add(125, "이게 바로 나의 힘이지!!");
                    coverLanguage.Add(126, "쓴 맛 좀 보여줄께!");
                    coverLanguage.Add(127, "안돼! 내가 어떻게 질수가 있어!");
                    coverLanguage.Add(128, "최신버전 파일 업데이트 중…");
                    coverLanguage.Add(129, "신나는 모험이 시작됩니다.잠시만 기다려 주세요\n리소스 불러오는 중(데이터가 소모되지 않습니다)");
                    coverLanguage.Add(130, "오늘 더 이상 보지 않기");
                    coverLanguage.Add(131, "리소스 압축 푸는 중(이동안은 데이터가 소모되지 않습니다)");
                    coverLanguage.Add(132, "최신버전 파일 업데이트 중…");
                    coverLanguage.Add(133, "수정");
                    coverLanguage.Add(134, "네트워크 오류입니다");
                    coverLanguage.Add(135, "우선 로그인 해 주세요");
                    coverLanguage.Add(136, "계정을 입력해 주세요");
                    coverLanguage.Add(137, "비밀번호를 입력해 주세요!");
                    coverLanguage.Add(138, "존재하지 않는 계정입니다!");
                    coverLanguage.Add(139, "비밀번호 오류입니다!");
                    coverLanguage.Add(140, "알파벳,숫자로 조합하여야 합니다(4-12자)");
                    coverLanguage.Add(141, "계정은 4자 이상만 가능합니다!");
                    coverLanguage.Add(142, "계정은 12자 이내만 가능합니다!");
                    coverLanguage.Add(143, "이메일 포멧 오류입니다!");
                    coverLanguage.Add(144, "이미 존재하는 계정입니다!");
                    coverLanguage.Add(145, "이미 등록된 이메일 계정입니다.다른 이메일을 사용해 주세요");
                    coverLanguage.Add(146, "이메일 주소를 입력해 주세요!");
                    coverLanguage.Add(147, "이미 연동된 이메일 계정입니다!");
                    coverLanguage.Add(148, "60초 후에 다시 시도하세요!");
                    coverLanguage.Add(149, "인증코드가 발송되였으니 메일에서 확인하세요");
                    coverLanguage.Add(150, "인증코드를 정확히 입력해 주세요");
                    coverLanguage.Add(151, "계정과 이메일이 연동되여 있지 않습니다");
                    coverLanguage.Add(152, "계정과 휴대폰이 연동되여 있지 않습니다");
                    coverLanguage.Add(153, "게임을 종료하시겠습니까?");
                    // Uses the carriage-return/newline line breaks and the {0:0.0} size
                    // placeholder; the cancel button name appears inside escaped quotes.
                    coverLanguage.Add(154, "신규버전 업데이트가 가능합니다.업데이트 하시겠습니까?\r\n업데이트시 데이터 {0:0.0}M가 소모되며 비용이 발생할 수 있으니 WIFI 환경에서 진행하시기 바랍니다.\r\n(\"취소\"버튼을 클릭하면 게임이 종료됩니다.)");
                }

                // The arrays are rebuilt only here, once, after the dictionary is filled. Their
                // text comes from GetCover, that is from the I2 terms Cover/81 to Cover/86, not
                // from the entries just added. A term that I2 returns as null or empty becomes an
                // empty string in the array. New arrays are assigned, so any code that kept a
                // reference to the old ones still sees the default Simplified Chinese text.
                GUILD_DUTY = new string[] { GetCover(81),  GetCover(82),  GetCover(83) };
                // CAREER keeps an empty entry at index 0 so that indices 1, 2 and 3 line up with
                // terms 84, 85 and 86. GUILD_DUTY starts at index 0 with term 81.
                CAREER = new string[] { string.Empty, GetCover(84),  GetCover(85),  GetCover(86) };
            }
            // On every read after the first, this is the only statement that runs.
            return coverLanguage;
        }
    }

    /// <summary>
    /// Backing store for CoverLanguage; null means the dictionary has not been built yet. Nothing
    /// in the class sets it back to null, so once it is assigned it stays.
    /// </summary>
    static Dictionary<int, string> coverLanguage = null;

	/// <summary>
	/// Default duty names, indexed 0 to 2. They are in effect until CoverLanguage is first read,
	/// which replaces this array with one built from GetCover.
	/// </summary>
	public static string[] GUILD_DUTY = new string[] { "普通成员", "长老", "会长" };

	/// <summary>
	/// Default career names, with an empty entry at index 0. Like GUILD_DUTY, this array is
	/// replaced on the first read of CoverLanguage.
	/// </summary>
	public static string[] CAREER = new string[] { "", "战士", "射手", "法师" };

    /// <summary>
    /// 获取对应语言的字体
    /// </summary>
    /// <param name="_type">0为黄色字体 1为蓝色字体</param>
    public static Font GetFontLanguage(int _type = 0)
    {
        // Style 0 maps to the file 32yellowR and style 1 to 32buleBtnR, both under the Resources
        // folder Font/zh_hans regardless of the current language type. Resources.Load returns null
        // when no font exists at the path, so callers must be ready for a null result.
        Font result = null;
        // For a style other than 0 or 1, GetFontStr returns an empty string, so the path is only
        // the folder prefix and no named font file is requested. For example, style 2 loads from
        // "Font/zh_hans/".
        result = Resources.Load<Font>("Font/zh_hans/" + GetFontStr(_type));
        return result;
    }

    /// <summary>
    /// Maps a style number to a font file name without extension, the form that Resources.Load
    /// paths use.
    /// </summary>
    static string GetFontStr(int _type = 0)
    {
        // Returned unchanged for any number that no case matches, including negative values.
        string result = string.Empty;
        switch (_type)
        {
            // Zero is also the default parameter value here and in GetFontLanguage, so calling
            // either one without an argument picks 32yellowR.
            case 0:
                result=("32yellowR");
                break;
            case 1:
                result=("32buleBtnR");
                break;
        }
        return result;
    }

    /// <summary>
    /// Looks up the text numbered key through I2 Localization and, when replaceStrings is given,
    /// fills its placeholders. It does not consult the CoverLanguage dictionary, so the two sources
    /// can return different text for the same number.
    /// </summary>
    public static string GetCover(int key, string[] replaceStrings = null, char split = '#')
	{
         // The key is appended as its decimal text, so key 48 asks for the term Cover/48. The
         // language of the returned text is chosen by I2, not by the language type stored in
         // VersionInit.
         string cover = LocalizationManager.GetTranslation("Cover/" + key);
        // Null and empty are both treated as missing. Formatting is skipped for them, so no
        // placeholder error can arise from an absent term.
        if (string.IsNullOrEmpty(cover))
        {
            // Callers always get a non-null string back from this branch, for example when
            // GUILD_DUTY and CAREER are filled from terms I2 lacks.
            return string.Empty;
        }
        else
        {
            // Formatting happens only when an array is passed. With null, the text comes back
            // unchanged, braces included; a term containing {0} is returned with {0} still in it.
            if (replaceStrings != null)
            {
                // The string array becomes the argument array, so replaceStrings[0] fills {0},
                // replaceStrings[1] fills {1}, and so on, and extra elements are ignored. A
                // placeholder index at or beyond the array length, or an unmatched brace in the
                // text, makes string.Format throw FormatException. A numeric format such as
                // {0:0.0} leaves string arguments as they are.
                return string.Format(cover, replaceStrings);
            }
            else
            {
                // Returned exactly as I2 supplied it, with no trimming, so trailing spaces in a
                // translation are kept.
                return cover;
            }
        }
    }
}
