/*
 * Holds the game's display strings in static tables and switches them to a Chinese set while the
 * game runs. GetText looks keys up in whichever general dictionary generalText currently points
 * to, and GetOrdinal builds on GetText. SetLanguage(languages.cn) first repoints generalText, then
 * pushes the CN entries into the arrays and dictionaries held by DataManager, SManager and
 * AchieveManager, and last calls TranslateStaticText. TranslateStaticText rewrites text meshes
 * reached through PrefabManager for the current scene by calling GetText, so it must run after the
 * swap to get Chinese. ReplaceTapWithClick edits DataManager.tooltipText in place and is
 * independent of the language tables.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every member shown is static, so callers use the class name and no component instance has to
/// exist in the scene. The only shared mutable state is the generalText reference plus the external
/// manager arrays that SetLanguage and ReplaceTapWithClick overwrite.
/// </summary>
public class TextManager : MonoBehaviour {

	// all visible ingame text is needs to be added here for translation
	static Dictionary<string, string> generalText = new Dictionary<string, string> {
		// General
		{"pity award", "PITY AWARD"},
		{"new highscore", "NEW HIGHSCORE:"},
		{"replay bonus", "AWARD & REPLAY BONUS"},
		{"new animal", "NEW ANIMAL"},
		{"new skill", "NEW SKILL"},
		{"you win", "YOU WIN!"},
		{"new reward", "NEW REWARD"},
		{"max", "MAX"},
		{"reset upgrades question", "Reset all your upgrades and\ngain your leaves back?"},
		{"not enough resets", "You do not have enough Reset's.\nUse your acorns to buy more!"},
		{"reset", "RESET"},
		{"buy reset", "BUY RESET"},
		{"choose animals", "CHOOSE ANIMALS"},
		{"choose skills", "CHOOSE SKILLS"},
		{"buy item question", "#title# for #price# acorns?"},
		{"pieces of", " "},
		{"survival mode can be hard", "Survival mode can be hard if you\nhave not completed the campaign."},
		{"not enough acorns", "Not enough acorns, buy more?"},
		{"contacting store", "Contacting the store\nPlease wait."},
		{"verifying purchase", "Verifying purchase\nPlease wait."},
		{"verify purchase failed", "Could not verify your purchase,\nplease try again or contact support."},
		{"connect to store failed", "Can not connect to the store at\nthis time, please try again later."},
		{"share feedback", "Please show support by adding\nyour rating on the App Store!"},
		{"special", "Special"},

		// Main menu
		{"new game", "NEW GAME"},
		{"slot1", "SLOT 1"},
		{"slot2", "SLOT 2"},
		{"slot3", "SLOT 3"},
		{"delete slot", "DELETE\nSLOT?"},
		{"delete", "DELETE"},
		{"cancel", "CANCEL"},
		{"you have", "You have: "},
		{"still have bonus", "Oo-Aa! You still have two bonus effects. You will have to wait until you can ask your friends to help us again. Oo-Aa! Let's go and whack lumberjacks!"},
		{"animal locked", "You have not discovered this animal yet!"},
		{"items", "ITEMS"},
		{"unlock", "UNLOCK"},
		{"acorn", "ACORN"},
		{"store bottom unlock", "* Items marked with a star can also\nbe unlocked in the game for free"},
		{"store top text", "Things you buy in the market will only be bought for the current profile slot"},
		{"back", "BACK"},
		{"continue", "CONTINUE"},
		{"level", "Level"},
		{"continue here", "CONTINUE HERE"},
		{"start here", "START HERE"},
		{"choose path", "CHOOSE A PATH\nTO CONTINUE"},
		{"upgrade available", "UPGRADE\nAVAILABLE"},
		{"no", "No"},
		{"yea", "Yea!"},
		{"upgrades", "UPGRADES"},

		// Pause menu
		{"unpause", "UNPAUSE"},
		{"quit", "QUIT"},
		{"restart", "RESTART"},
		{"retry", "RETRY"},

		// Store
		{"buy", "BUY"},
		{"buy acorn", "BUY ACORNS"},
		{"receive facebook permission", "Oo-Aa! We need to login and receive the required permissions from Facebook.\n\nTry to press the button again after the permission request has been successful."},
		{"bonus success facebook", "Great! You got a bonus effect! Let's whack more lumberjacks! Oo-Aa!"},
		{"bonus success twitter", "Yes! A bonus effect! This will make things easier! Oo-Aa!"},
		{"facebook connect failed", "Oh! There seems to be some trouble connecting to Facebook at this time. Try again later! Oo-Aa!"},
		{"need twitter login", "Oo-Aa! Seems like we need to login to Twitter! Try to press the button again after you have succesfully logged in.\n Make sure you give permission to the same Twitter account that you are currently using on your device."},
		{"twitter login failed", "Oh! There seems to be some trouble connecting to Twitter at this time. Try again later! Oo-Aa!"},

		// Upgrade menu
		{"upgrade", "UPGRADE"},
		{"done", "DONE"},
		{"reset upgrades", "RESET UPGRADES"},
		{"animals", "ANIMALS"},
		{"skills", "SKILLS"},

		// Select save slot window
		{"pick save slot", "PICK SAVE SLOT"},
		{"delete confirm text", "All data for this profile will be lost,\nincluding bought items from the market."},

		// Settings
		{"settings", "SETTINGS"},
		{"quit question", "Do you really want to quit?"},
		{"settings text", "Music          SFX\nFacebook Share\nGoogle Play"},
		{"settings text kindle", "Music          SFX\nFacebook Share\nGamecircle"},
		{"credits and legal", "Credits & Legal"},
		{"credits", "CREDITS"},
		{"credits text", "Publisher & Developer\n\n\nArt, Game Design, Programming\n\n\nMusic"},
		{"legal", "LEGAL"},
		{"legal text", "Privacy Policy."},
		{"visit webpage", "Visit Webpage >"},
		{"share data", "Send anonymous analytics data to help improve game play."},
		{"about", "ABOUT"},
		{"about text", "Copyright 2013 Zalnelia Interactive Limited. All rights Reserved."},
		{"close", "CLOSE"},

		// Map
		{"please rate", "I value your feedback!  Please\nrate this version of Lumberwhack."},
		{"daily bonus", "DAILY GIFT"},
		{"ask friends for help", "Ask your friends for help through:"},
		{"daily bonus unlocked", "Daily bonus unlocked:"},
		{"daily bonus text", "Oo-Aa! Gain daily bonus effects by asking your friends to help defending the forest!\n\nZalnelia Interactive is an one-man indie game studio. Sharing Lumberwhack will support further development of the game.\n\nThank you!"},
		{"daily bonus list", "Animals do 10% more damage.\nAnimals gain 10% faster movement speed.\nFood amount collected increase by 10%.\nAnimals gain 10% faster attack speed.\nTrees gain 10% more health.\nAnimals gain 10% more health."},
		{"ask on weibo", "Weibo"},
		{"daily acorn text", "Come back each day and get a reward!"},
		{"daily acorn title", "Daily Free Acorns!"},
		{"okay", "OKAY!"},

		// Pause window
		{"paused", "PAUSED"},
		{"pause window text", "Music          SFX\nTutorial Help"},

		// Level complete window
		{"collected", "COLLECTED:"},
		{"jacks whacked", "JACKS WHACKED:"},
		{"trees saved", "TREES SAVED:"},
		{"level award", "LEVEL AWARD"},
		{"time", "TIME:"},
		{"first", "first"},
		{"second", "second"},
		{"third", "third"},
		{"fourth", "fourth"},

		// Tutorial
		{"continue tutorial", "Continue or restart the tutorial?"},
		{"restart tutorial", "Restart the tutorial?"},

		// Achievements
		{"claimed", "Claimed"},
		{"unclaimed", "Unclaimed"},
		{"accept", "Accept"},

		// Survival unlock
		{"survival mode notif", "Survival Mode will be unlocked after\nyou have completed the first continent."},

		// Battle menu
		{"choose powerup", "Choose your powerups for this game"},

		// Map UI
		{"coming soon", "Coming Soon!"},

		// Temporary
		{"leaf", "Leaf"},
		{"choose card reward", "Choose reward!"},

		// Achievement window
		{"animals rescued", "ANIMALS RESCUED"},
		{"skills unlocked", "SKILLS UNLOCKED"},
		{"enemies defeated", "ENEMIES DEFEATED"},

		// Character Gallery
		{"gallery special", "ELITE SKILL"},
		{"gallery normal", "SHOW NORMAL"},
		{"epic ability", "Elite Skill"},
		{"first epic level", "First skill Level:"},
		{"next epic level", "Next skill Level:"},
		{"max epic effect", "Max skill Level:"},
		{"main role", "Main Role:"},
		{"type", "Type:"},
		{"toughness", "Toughness:"},
		{"effect", "Effect:"},
		{"next", "NEXT"},

		// Stage Selection
		{"stage", "STAGE"},
		{"sLabel consumable", "CONSUMABLE"},
		{"sLabel powerup", "POWER UP"},
		{"sLabel extra life", "EXTRA LIFE"},
		{"sLabel elite skill", "ELITE SKILL"},
		{"sLabel food", "FOOD"},
		{"sLabel trees", "TREES"},

		// Buy confirm
		{"buy yes", "YES"},
		{"buy no", "NO"},
	};
	
	/// <summary>
	/// Looked up with the same keys as generalText once SetLanguage assigns this object to
	/// generalText, so from then on GetText reads this dictionary directly. Any key not present
	/// here makes GetText return an empty string in Chinese mode. A key such as "claim", which
	/// exists only in this table, resolves only after the swap. The readonly modifier fixes only
	/// the field's reference; the dictionary's entries can still be changed through generalText.
	/// </summary>
	static readonly Dictionary<string, string> generalText_CN = new Dictionary<string, string> {
		// General
		{"pity award", "奖励"},	
		{"new highscore", "新纪录:"},	
		{"replay bonus", "奖励"},	
		{"new animal", "新动物"},	
		{"new skill", "新技巧"},	
		{"you win", "你赢了!"},	
		{"new reward", "奖励"},
		{"max", "最大"},
		{"reset upgrades question", "重置升级, 可以换回消耗的全部树叶."},
		{"not enough resets", "重置用光了, 再买吧!"},
		{"reset", "重设"},
		{"buy reset", "购买重设"},
		{"choose animals", "选择动物"},
		{"choose skills", "选择技能"},
		{"buy item question", "买#title#需要付#price#个橡果子?"},
		{"pieces of", "个"},
		{"survival mode can be hard", "如果你没有完成战役的话,\n生存模式会比较难噢."},
		{"not enough acorns", "你没有足够的橡果子!"},
		{"contacting store", "正在连接商店\n请稍候."},
		{"verifying purchase", "正在确认这次购买\n请稍候."},
		{"verify purchase failed", "本次购买未能成功,\n请稍候重试或者联系服务商."},
		{"connect to store failed", "本次连接商店失败,\n请稍候再试一次吧."},
		{"share feedback", "欢迎来苹果商店分享你的反馈意见喔!"},
		{"special", "特殊:"},
		
		// Main menu
		{"upgrades", "升级"},
		{"new game", "新游戏"},
		{"slot1", "保存一"},
		{"slot2", "保存二"},
		{"slot3", "保存三"},
		{"delete slot", "删除槽?"},
		{"delete", "删除"},
		{"cancel", "取消"},
		{"you have", "你有:"},	
		{"still have bonus", "啊! 你还有两个奖励特效. 但一定要等到让你的朋友们来帮助我们才能用喔. 噢哈! 我们回去狠揍那些伐木工吧!"},	
		{"animal locked", "你还没有解锁这个动物!"},	
		{"items", "物品"},	
		{"unlock", "特殊"},	
		{"acorn", "橡果子"},	
		{"store bottom unlock", "* 带星星的物品可以在游戏中免费解锁."},	
		{"store top text", "你可以在集市里买到的物品只能在现有的槽里支付"},	
		{"back", "返回"},	
		{"continue", "继续"},	
		{"level", "等级"},	
		{"continue here", "点击继续!"},	
		{"start here", "点击开始!"},	
		{"choose path", "选择继续!"},	
		{"upgrade available", "点击升级!"},	
		{"no", "没有"},	
		{"yea", "耶!"},	
			
		// Pause menu
		{"unpause", "继续"},	
		{"quit", "退出"},	
		{"restart", "重新开始"},
		{"retry", "再试一次"},		

		// Store
		{"buy", "买"},	
		{"buy acorn", "买橡果子"},	
		{"receive facebook permission", "噢哈! 我们需要登录和接收来自微博的指令.\n\n指令成功后再次按键."},	
		{"bonus success facebook", "太好了! 你拿到一个奖励效果! 让我们再狠揍几个伐木工吧! 哈哈!"},	
		{"bonus success twitter", "太好了! 你拿到一个奖励效果! 让我们再狠揍几个伐木工吧! 哈哈!"},	
		{"facebook connect failed", "噢! 看起来这次连接不上微博, 下次再试试看吧! 噢哈!"},		
		{"need twitter login", "Oo-Aa! Seems like we need to login to Twitter! Try to press the button again after you have succesfully logged in.\n Make sure you give permission to the same Twitter account that you are currently using on your device."},		
		{"twitter login failed", "Oh! There seems to be some trouble connecting to Twitter at this time. Try again later! Oo-Aa!"},	

		// Upgrade menu
		{"upgrade", "升级"},	
		{"done", "完成"},	
		{"reset upgrades", "重置升级"},	
		{"animals", "动物"},	
		{"skills", "技能"},	

		// Select save slot window
		{"pick save slot", "选择保存槽"},	
		{"delete confirm text", "所有数据都会丢失,\n包括所有在市场上购买的物品."},	

		// Settings
		{"settings", "设定"},	
		{"quit question", "确定退出吗?"},	
		{"settings text", "音乐            音效"},	
		{"settings text kindle", "音乐           音效"},	
		{"credits and legal", "幕后&权利"},	
		{"credits", "信用"},	
		{"credits text", "出版&发展\n\n艺术, 游戏设计, 编程\n\n音乐"},
		{"legal", "法律声明"},	
		{"legal text", "隐私权保护声明."},	
		{"visit webpage", "访问网站 >"},	
		{"share data", "匿名发送分析数据以\n帮助提高游戏."},	
		{"about", "关于"},	
		{"about text", "版权所有2013 Zalnelia Interactive Limited. 保留所有权利."},	
		{"close", "关闭"},	
		
		// Map
		{"please rate", "我非常重视你的反馈!\n请为这个版本的森林保卫战评分."},	
		{"daily bonus", "每日奖励"},	
		{"ask friends for help", "让你的朋友们来帮忙吧:"},
		{"daily bonus unlocked", "解锁每日奖励:"},
		{"daily bonus text", "噢哈! 让你的朋友们来帮忙保卫森林可以获得每日奖励!\n\nZalnelia Interactive 是一个个人独立游戏工作室. 分享森林防御战: 猴子传奇能帮助游戏的发展.\n\n谢谢!"},	
		{"daily bonus list", "动物们破坏力增强10%.\n动物们加速10%.\n食物储量增加10%.\n动物们袭击速度加速10%.\n树木获取10%能量.\n动物们获取10%能量."},	
		{"ask on weibo", "上微博询问"},	
		{"daily acorn title", "每日免费橡果子!"},	
		{"daily acorn text", "每天回来都有奖品!"},	
		{"okay", "好!"},	
		
		// Pause window
		{"paused", "暂停中"},	
		{"pause window text", "音乐          音效\n教学 (帮助)"},	
		
		// Level complete window
		{"level award", "奖励"},
		{"collected", "搜集的橡果子:"},	
		{"jacks whacked", "挂掉的伐木工:"},	
		{"trees saved", "拯救的树木:"},	
		{"time", "时间:"},	
		{"first", "1"},
		{"second", "2"},
		{"third", "3"},
		{"fourth", "4"},

		// Tutorial
		{"continue tutorial", "继续或重新开始教学关?"},	
		{"restart tutorial", "重玩教学关?"},	

		// Achievements
		{"claimed", "领取"},	
		{"claim", "领取"},	
		{"unclaimed", "未领取"},		
		{"accept", "接受"},	
		
		// Survival unlock
		{"survival mode notif", "生存模式在完成第一个大陆后解锁."},

		// Battle menu
		{"choose powerup", "选择战斗中要使用的增强道具"},	
		
		// Map UI
		{"coming soon", "敬请期待!"},	
		
		// Temporary
		{"leaf", "Leaf"},	
		{"choose card reward", "Choose reward!"},		
		
		// Achievement window
		{"animals rescued", "ANIMALS RESCUED"},	
		{"skills unlocked", "SKILLS UNLOCKED"},
		{"enemies defeated", "ENEMIES DEFEATED"},
		
		// Character Gallery
		{"gallery special", "ELITE SKILL"},
		{"gallery normal", "SHOW NORMAL"},
		{"epic ability", "Elite Skill"},
		{"first epic level", "First Elite Skill:"},
		{"next epic level", "Next Elite Skill:"},
		{"max epic effect", "Max Elite Skill:"},
		{"main role", "Main Role:"},
		{"type", "Type:"},
		{"toughness", "Toughness:"},
		{"effect", "Effect:"},
		{"next", "继续"},
		
		// Stage Selection
		{"stage", "STAGE"},
		{"sLabel consumable", "CONSUMABLE"},
		{"sLabel powerup", "POWER UP"},
		{"sLabel extra life", "EXTRA LIFE"},
		{"sLabel elite skill", "ELITE SKILL"},
		{"sLabel food", "FOOD"},
		{"sLabel trees", "TREES"},
		
		// Buy confirm
		{"buy yes", "YES"},
		{"buy no", "NO"},
	};
	
	// to be translated array of strings 
	internal static readonly string[] shareSentences_CN = new string[] {	"来森林保卫战帮助我们赶走伐木工们, 森林防御战: 猴子传奇!",
																   			"是该赶走伐木工们的时候了! 帮助我们拯救水深火热的森林!",
																    		"万恶的伐木工们来了! 我们需要你的帮助!",
																    		"讨厌! 伐木工们到处都是, 你不来帮助我们吗!?",
																    		"树木们在不断的倒下! 我们需要你的帮助来拯救它们!",
																    		"帮我们在森林保卫战里收集更多的橡果子, 森林防御战: 猴子传奇!",
																    		"我们得救出那些动物! 帮助我们找到它们!",
																    		"你知道如何誓死保卫森林吗? 那就来加入我们吧!",
																    		"帮助科科内柳斯去挑战万恶的伐木工吧!", 
   																    		"大猩猩和其他的动物们都在等待着你的救赎!",
   																    		"猿猴和其他的动物们都在等待着你的拯救!",
   																    		"老虎和其他的动物们都在等待着你的救赎!",
   																    		"椰子和其他物品正在等待着被发掘!",
   																    		"香蕉磁铁和其他物品正等待着被发现!",
   																    		"你对扔椰子很在行吗? 我们找的就是你!",
   																    		"有爱动物的好心人吗? 我们需要你的帮助来捍卫森林!",
   																    		"你是个搞塔防的专业人士吗? 那请来森林保卫战帮助我们捍卫森林吧!",
   																    		"你是个防御城堡的高手吗? 那请来森林保卫战助我们一臂之力吧!",
   																    		"请问你在寻觅一款最新的手机游戏吗? 欢迎参与我们的森林保卫战!",
   																    		"请帮助科科内柳斯这个既疯狂又勇敢的猴子来赶走可恶的砍树人, 捍卫森林!",
   																    		"来跟各种凶猛的动物一起筑建终极围墙, 在森林保卫战中并肩作战!",
   																    		"一起来参加森林保卫战, 通过六十多个惊险又刺激的游戏关卡, 森林防御战: 猴子传奇!",
   																    		"来森林保卫战里发现各种珍奇异兽和超凡技能, 森林防御战: 猴子传奇!",
   																    		"来森林保卫战里挑战伐木工, 神枪手, 降落伞和医务人员们, 森林防御战: 猴子传奇!",
   																    		"来森林保卫战里解锁并赢取超过四十种奖励, 森林防御战: 猴子传奇!"};
	
   	// to be translated array of strings
    internal static readonly string[] tooltipText_CN = new string[] {"喔-哈! 我来教你怎么玩! 先向右划,\n我就会向前走了.",
																	"太好了! 我会在最后一棵树停下的.\n现在向左划, 我会往回走!",
																	"目标进入射程, 我会自己攻击.\n点击技能加速连击吧!",
																	"欧! 香蕉! 我去把它们都摘掉!",
																	"额! 我的生命值太低了!\n赶快找一棵树爬上去!",
																	"太棒了! 给聪明猿猴一些香蕉,\n他们就会来帮忙了.",
																	"好耶! 记住香蕉很快会再长出来,\n我们再搜集一些食物来召唤小伙伴们吧.",
																	"召唤更多的猿猴来防御我们的树.",
																	"回头拿香蕉! 它们总是会自己长回来.",
																	"哇! 快去捡这个橡果子!\n向右划一下就可以跳下树了.",
																	"我们可以通过入口爬上去.",
																	"呼～可算安全了! 现在转身打倒剩下的伐木工吧!",
																	"我们可以再玩本关卡一次来获得\n更多的树叶奖励和再玩奖励噢.",
																	"嘿! 让我们救出我们的朋友!\n直接点击笼子来毁掉它!",
																	"你可以在选项按钮里关掉本次教学.",
																	"点击我们的\n新动物.",
																	"点击我们的\n新技能.",
																	"哎! 你终于来了! 伐木工\n已经入侵了我们的森林....",
																	"我们必须拯救这些树木, 并且找更\n多的动物来帮助我们反击, 我们走!",
																	"哇不好! 因为跟在那辆有毒的卡车后面,\n我们的动物正在慢慢生病!",
																	"耶! 我们做得很好! 不过会越来\n越难喔! 使用树叶奖励来升级.",
																	"哈哈! 点击袋子看看里面是什么!",
																	"嘿! 我们应该再玩一次去获得更多的树叶,\n否则接下来会很困难.",
																	"噢耶! 我们成功了! 让我们摧毁这座有毒的建筑,\n狠狠地点击它!",
																	"嘿! 让我们去玩玩生存模式,跟其他朋友\n比赛看看谁的分数最高!",
																	"哇哇哇! 我们有好多树叶,\n别忘了去升级!",
																	"喔-哈! 升级了! 搜集到的橡果子可以在\n集市里用哦. 帮我买顶帽子吧!",
																	"噢对了! 如果向你的朋友寻求帮助就\n可以获得一份每日奖励噢!",
																	"谢谢你的帽子! 现在我们再解锁一个地图,\n这样可以轻松找到小伙伴们和好用的工具了!",
																	"捡到橡果子了! 现在快往回跑, 树上才安全.\n我会自己爬上树的.",
																	"喔-哈! 点一下屏幕我就会停下.",
																	"真棒! 现在点一下我背对的方向,\n我就会转过身来了!",
																	"喔-哈! 看看袋子里是啥. 点击打开它!",
																	"喔-哈! 现在我们来学怎么战斗!\n首先, 走到下一棵树上去!",
																	"漂亮! 我们可以看到小伙伴们和那些好用的\n工具在哪里了!",
																	"恭喜你! 我们完成了教学任务了哦,\n去看看成就奖励吧!",
																	"喔-哈! 每次战斗开始前, 你有3秒\n选择使用什么样的增强道具哦!",
																	"点击屏幕继续吧.",
																	"喔-哈! 消耗道具可以在游戏中随时使用哦.\n用好了能改变战局哩.",
																	"喔-哈! 这个进度条显示每一大波伐木工会\n在什么时候来! 千万当心!"};
	
	// to be translated array of dictionaries
	internal static readonly Dictionary<string, string>[] unitUpgradeDataList_CN = new Dictionary<string, string>[11]{ 
    // Data for unit 1:
    new Dictionary<string, string>(){
        {"title", "可可"},
        {"text", "主角可可, 发誓要拯救小伙伴, 保卫大森林, 赶走可恶的伐木工. 升级提升生命、伤害和移动速度."},
		{"special", ""},
		},        
    // Data for unit 2:
    new Dictionary<string, string>(){
		{"title", "聪明猿猴"},
		{"unlockTitle", "咿-咿-啊-啊!"},
       	{"unlockText", "谢谢你救了我! 啊-啊-咿! 那个笼子里可不好玩. 我来帮你反击那些可恶的伐木工. 如果你找到多余的椰子或者竹子什么的, 就把它们给我吧! 咿-咿-啊-啊!"},
       	{"text", "虽然不是最强的动物, 但自认为是最聪明的! 会使用技能里的椰子和竹棍. 升级提升生命和伤害."},
		{"special", "         解锁\"雄起\", 提升行动速度."},
		},
    // Data for unit 3:
    new Dictionary<string, string>(){
		{"title", "痛扁猩猩"},
		{"unlockTitle", "嗷-呜-喔-呜!"},
       	{"unlockText", "你需要人帮忙痛扁东西? 太好了! 我的专长不是痛扁东西就是被东西痛扁! 嗷-呜-喔-呜! 粉碎一切! 嗷-呜-喔! 谁是破坏王? 破坏王就是我! 嗷-呜-喔-呜!"},
       	{"text", "他的爱好就是破坏一切. 比他的猿猴表弟要更会打架. 升级提升生命和伤害."},
		{"special", "         解锁\"野生冠军\", 附加击退效果."},
		},        
    // Data for unit 4:
    new Dictionary<string, string>(){
		{"title", "快爪老虎"},
		{"unlockTitle", "哇-呜-咕-碌!"},
       	{"unlockText", "我终于自由了, 又重新可以到处活动了! 哇-呜! 这简直是太棒了! 没错! 我会把我的利爪和快腿都借给你! 没有人可以逃出我的掌心! 哇-呜-咕-碌! 我们走吧!"},
       	{"text", "利爪攻击相当快速, 但是急脾气也让他变得疏于防护. 升级提升生命和伤害."},
		{"special", "         解锁\"变身\", 快上加快."},
		}, 
    // Data for unit 5:
    new Dictionary<string, string>(){
		{"title", "后袭鳄鱼"},
		{"unlockTitle", "嘿-丝-咯-喔!"},
       	{"unlockText", "我的晚餐呢? 咯-喔! 我正要开始享用那些两条腿的美味食物! 嘿-丝! 现在比得跟着你才可以有机会尝一尝他们的味道了. 嘿-丝-咯-喔!"},
       	{"text", "悄悄地从背后出现偷袭猎物, 绝不会放过任何两条腿的美食. 升级提升生命和伤害."},
		{"special", "         解锁\"利齿\", 会让猎物移动减速."},
		},
    // Data for unit 6:
    new Dictionary<string, string>(){
		{"title", "喷吐毒蛇"},
		{"unlockTitle", "特-咝-嘿-咝!"},
       	{"unlockText", "他们到处都是! 特-咝! 我可以感受到他们日夜不停的沉重脚步. 嘿-咝!带上我吧, 我要吐得他们满脸都是! 我要让他们生病! 特-咝-嘿-咝!"},
       	{"text", "喷吐致命的毒液, 真幸运没人告诉过他随便吐人是不礼貌的行为. 升级提升生命和毒素伤害."},
		{"special", "         解锁\"感染\", 会让独特攻击减速."},
		},
    // Data for unit 7:
    new Dictionary<string, string>(){
		{"title", "沙包熊猫"},
		{"unlockTitle", "嗯哪-嗯哇-嗯!"},
       	{"unlockText", "他们砍倒了我宝贵的竹子! 嗯-嗯! 我只想吃饭和好好睡觉. 给我食物我就会用我的大肚子挡住他们的路, 绝对会让他们慢下来. 嗯哪-嗯哇-嗯!"},
       	{"text", "巨大的肚子使他很难发动攻击, 反正他也懒得去. 升级提升生命."},
		{"special", "         解锁\"保护\", 加倍提升生命."},
		},       
    // Data for unit 8:
    new Dictionary<string, string>(){
		{"title", "大脚袋鼠"},
		{"unlockTitle", "哎哩-咕碌哩!"},
       	{"unlockText", "终于我又可以到处跳啦! 哎哩-咕碌! 我会让那些伐木工们见识见识我的大脚! 让我加入你的队伍帮你踢开一切挡路的东西! 我踢! 我踢! 我们走吧! 哎哩-咕碌哩!"},
       	{"text", "青春期残酷的约会竞争, 将他的大脚变成了有击退能力的致命武器. 升级提升生\n命、伤害和击退效果."},
		{"special", "         解锁\"战靴\", 附加震晕效果."},
		},     
    // Data for unit 9:
    new Dictionary<string, string>(){
		{"title", "大吼狮子"},
		{"unlockTitle", "吼-哇-噗-哇!"},
       	{"unlockText", "我看到你集结了一群弱小的动物, 你们能走到这里已经很了不起了. 噗-哇! 不用怕! 本王在这里! 有我在旁边, 你所有的动物都会格外卖力! 吼-哇-噗-哇!"},
       	{"text", "百兽之王, 有他在, 附近的动物都会受到鼓舞, 加速移动和攻击. 升级提升生命、伤害和加速效果."},
		{"special", "         解锁\"狮吼功\", 加倍提升加速效果."},
		}, 
    // Data for unit 10:
    new Dictionary<string, string>(){
		{"title", "神灵雄鹿"},
		{"unlockTitle", "额-喔-哞-额!"},
       	{"unlockText", "我可以从你身上感受到一股强大的力量. 我会呼唤神灵的力量帮助我们战斗. 额-喔-哞! 我们必须完成我们的使命! 额-喔-哞-额!"},
       	{"text", "珍兽, 会帮身边的动物疗伤(每次一只), 受攻击时会抵退敌人. 升级提升生命、伤害和治疗值."},
		{"special", "         解锁\"急诊\", 提升治疗速度."},
		}, 
		
    // Data for unit 11:
    new Dictionary<string, string>(){
		{"title", "坦克犀牛3000"},
		{"unlockTitle", "哽-嗯-咕-噢!"},
       	{"unlockText", "正在扫描目标. 哽-嗯! 目标锁定, 激活进攻模式. 取消! 取消! 目标没有危险! 咕-噢! 激活等待模式, 等待进一步命令. 哽-嗯-咕-噢!"},
       	{"text", "一辆由血肉之躯组成的主战坦克, 高攻、高血、高速! 升级提升生命和伤害."},
		{"special", "         解锁\"愤怒3001\", 血量一旦低于60%, 提升伤害与攻击速度."},
		}, 
	};

	
	/// <summary>
	/// Entries are matched to DataManager.actionUpgradeDataList purely by index, so entry i must
	/// describe the same skill as slot i there. Each of the 8 dictionaries holds title,
	/// unlockTitle, unlockText and text. After the copy, those four keys are the only ones a caller
	/// will find in the replaced slots.
	/// </summary>
	internal static readonly Dictionary<string, string>[] actionUpgradeDataList_CN = new Dictionary<string, string>[8]{ 
    // Data for unit 1:
    new Dictionary<string, string>(){
        {"title", "椰子连击"},
		{"unlockTitle", "Oo-Aa-Aa! Coconut Boost!"},
       	{"unlockText", "This will be a great skill to use when the lumberjacks are coming! Oo-Aa-Aa!"},
        {"text", "加速丢椰子, 猴子家族代代相传的绝技.\n升级提升伤害."},
		},        
    // Data for unit 2:
    new Dictionary<string, string>(){
		{"title", "椰子炮弹"},
		{"unlockTitle", "喔-哈-哈! 椰子!"},
       	{"unlockText", "太好了! 你找到了一些椰子. 喔-哈! 只要扔在猿猴的前面, 猿猴就可以捡起来并使用它们. 注意要先确保有其他人同时也在保护他们. 喔-哈-哈!"},
       	{"text", "将椰子放在猿猴前面, 猿猴们会捡起椰子当作投掷武器. 升级提升伤害."},
		},
    // Data for unit 3:
    new Dictionary<string, string>(){
		{"title", "香蕉磁铁"},
		{"unlockTitle", "噢! 香蕉快过来!"},
       	{"unlockText", "就是人类使用的那种磁铁, 我们可以把它从吸引金属修改为香蕉. 什么? 一点儿也不奇怪啊, 相信我, 所有的猴子都知道怎么做. 噢-哈-哈!"},
       	{"text", "立即搜集所有可用的香蕉! 有些食物会在进程中丢失. 升级增加搜集的食物量."},
		},        
    // Data for unit 4:
    new Dictionary<string, string>(){
		{"title", "可疑的酒酿"},
		{"unlockTitle", "啊-哈! 臭臭的饮料!"},
       	{"unlockText", "我曾经见过那些可恶的伐木工喝这种东西. 噢-啊! 试过之后发生一些奇怪的过敏反应! 我记得当时喝过后感觉变得强壮, 对疼痛都没有感觉了. 喔-哈-哈!"},
       	{"text", "...非常可疑的饮品. 可可喝完会暂时增加生命和伤害, 并以近战取代丢椰子的招式. 升级提升攻击效果."},
		}, 
    // Data for unit 5:
    new Dictionary<string, string>(){
		{"title", "竹棍"},
		{"unlockTitle", "啊-嘿! 竹棍来也!"},
       	{"unlockText", "可怜的竹子, 已经被砍倒. 啊-噢! 幸运的是我们的猿猴可以将它们捡起来当武器使用. 将竹棍放在猿猴面前, 它会使猿猴的进攻更加强劲. 噢-哈-哈!"},
       	{"text", "将竹棍放在猿猴前面, 猿猴会将捡起竹棍当武器, 有击退效果. 升级提升伤害和击退效果."},
		},
    // Data for unit 6:
    new Dictionary<string, string>(){
		{"title", "忙碌的蜂窝"},
		{"unlockTitle", "啊-噢! 蜜蜂! 蜜蜂!"},
       	{"unlockText", "小心! 这些蜜蜂很容易被惊动. 啊-噢! 我会跟蜂后谈谈让它们不要误伤我们, 蜂后说我们可以将蜂窝扔在敌人的周围, 然后士兵们就会痛刺敌人. 噢-哈-哈!"},
       	{"text", "被惊扰的蜜蜂会在蜂窝落下的区域向多个目标发动攻击. 升级提升伤害."},
		},
    // Data for unit 7:
    new Dictionary<string, string>(){
		{"title", "海狸先生"},
		{"unlockTitle", "喔-哈-哈! 海狸先生你好!"},
       	{"unlockText", "可爱的海狸先生! 喔-哈! 把握住对的时机的话, 可以请他咬断一棵树, 海狸先生会让大树就会掉落在伐木工头上! 我聪明吧? 喔-哈-哈"},
       	{"text", "真正的砍树专家. 被他啃断的树会朝着相反方向倒下, 砸向一群伐木工, 要小心使\n用喔! 升级提升伤害."},
		}, 
    // Data for unit 8:
    new Dictionary<string, string>(){
		{"title", "臭鱼"},
		{"unlockTitle", "咦! 一堆死鱼!"},
       	{"unlockText", "可怜的鱼儿! 啊-噢! 虽然它们死了还是能帮到我们. 附近的巨大海鸟非常喜欢吃鱼. 把鱼扔在伐木工的附近, 海鸟会顺便也把他们也吃掉! 聪明! 噢-哈-哈!"},
       	{"text", "海鸟超爱的零食不止是鱼, 还有某个正好站在附近的倒霉伐木工. 升级增加叼走的伐木工数量."},
		}, 
	};

	
	/// <summary>
	/// Copied by index into DataManager.specialUnlockUpgradeDataList, so the order of these 3
	/// entries must match that list. Each entry carries the four keys title, unlockTitle,
	/// unlockText and text.
	/// </summary>
	internal static readonly Dictionary<string, string>[] specialUnlockUpgradeDataList_CN = new Dictionary<string, string>[3]{ 
    // Data for unit 1:
    new Dictionary<string, string>(){
		{"title", "New animal slot!"},
		{"unlockTitle", "Ooh! One more slot!"},
       	{"unlockText", "Great! We can now bring along more animal friends to help us in our battle. Oo-Aa! One more animal slot will help us greatly! Let's go! Oo-Aa-Aa!"},
		{"text", "One additional animal slot. You can now bring more animals to help you defend the forest."},
		},        
    // Data for unit 2:
    new Dictionary<string, string>(){
		{"title", "New animal slot!"},
		{"unlockTitle", "Aah! One more slot!"},
       	{"unlockText", "Super! One more slot! Oo-Aa! We can now bring along more animal friends to help us in our battle. Let's go! We don't have much further to go! Oo-Aa-Aa!"},
		{"text", "One additional animal slot. You can now bring more animals to help you defend the forest."},
		},
    // Data for unit 3:
    new Dictionary<string, string>(){
		{"title", "生存模式解锁!"},
		{"unlockTitle", "噢! 我们赢了吗?"},
       	{"unlockText", "你做得太棒了! 哦-哈! 大家终于同心协力的完成了向伐木工的反击! 因为我们的努力森林现在变得更加的平静和谐. 但是我却觉得那些伐木工们很快会再回来, 我们绝对不能掉以轻心. 噢-哈-哈!"},
		{"text", "恭喜! 你已经赢得了这场战役的胜利并且解锁了生存模式! 现在你可以和你其他的人类朋友们比一比谁得分数最厉害!"},
		}, 
	};
	
	// to be translated array of dictionaries
	internal static readonly Dictionary<string, string>[] sData_CN = new Dictionary<string, string>[30] {
		new Dictionary<string, string>() {
			{"title", "100个橡果子"},
			{"desc", "橡果子!橡果子! 一堆橡果子!"},
		},
		new Dictionary<string, string>() {
			{"title", "250个橡果子"},
			{"desc", "更多橡果子,特别好的质量!"},
		},
		new Dictionary<string, string>() {
			{"title", "750个橡果子"},
			{"desc", "永远不会觉得够了的橡果子!"},
		},
		new Dictionary<string, string>() {
			{"title", "1250个橡果子"},
			{"desc", "橡果子可以给你带来真爱,松鼠\n之爱!"},
		},
		new Dictionary<string, string>() {
			{"title", "2000个橡果子"},
			{"desc", "漂亮的橡果子, 越多越好!"},
		},
		new Dictionary<string, string>() {
			{"title", "5000个橡果子"},
			{"desc", "大家都爱橡果子! 快来带回家!"},
		},
		new Dictionary<string, string>() {
			{"title", "10000 Acorns"},
			{"desc", "妈妈再也不用担心我的橡果子了! 更多橡果子!"},
		},
		new Dictionary<string, string>() {
			{"title", "20000 Acorns"},
			{"desc", "巨大的一堆橡果子,聪明!"},
		},
		new Dictionary<string, string>() {
			{"title", "35000 Acorns"},
			{"desc", "橡果子堆成山了! 喔! 喔!"},
		},
		new Dictionary<string, string>() {
			{"title", "动物槽"},
			{"desc", "为你的动物多修一个槽!"},
		},
		new Dictionary<string, string>() {
			{"title", "技能槽"},
			{"desc", "为你的技能多修一个槽!"},
		},
		new Dictionary<string, string>() {
			{"title", "重设升级"},
			{"desc", "重置升级会换回已经用掉的全部叶子哦!"},
		},
		new Dictionary<string, string>() {
			{"title", "伐木工帽子"},
			{"desc", "戴上伐木工帽子,假装死一次!"},
		},
		new Dictionary<string, string>() {
			{"title", "地图路径"},
			{"desc", "解锁第first个大陆的地图吧!"},
		},
		new Dictionary<string, string>() {
			{"title", "治愈瓜瓜"},
			{"desc", "治愈瓜瓜一次治愈你的动物!"},
		},
		new Dictionary<string, string>() {
			{"title", "致命真菌"},
			{"desc", "持续10秒让伐木工中毒并放慢\n速度."},
		},
		new Dictionary<string, string>() {
			{"title", "永久磁铁"},
			{"desc", "在一局战斗中自动搜集所有的食物和物品."},
		},
		new Dictionary<string, string>() {
			{"title", "伐木工汉堡"},
			{"desc", "在一局战斗中伐木工会掉落超汉堡(更多食物)."}
		},
		new Dictionary<string, string>() {
			{"title", "时间绝招"},
			{"desc", "在一局战斗中动物和技能的冷却时间减半."},
		},
		new Dictionary<string, string>() {
			{"title", "辣椒"},
			{"desc", "在一局战斗中动物的攻击和行动加速."}
		},
		new Dictionary<string, string>() {
			{"title", "雄起"},
			{"desc", "猿猴在相信自己很强之后会进攻得更猛烈!"}
		},
		new Dictionary<string, string>() {
			{"title", "野生冠军"},
			{"desc", "在大猩猩的痛扁时加上击退效果! 快准狠!"}
		},
		new Dictionary<string, string>() {
			{"title", "变身"},
			{"desc", "快爪美洲狮跑得更快些!走!\n走起来!"},
		},
		new Dictionary<string, string>() {
			{"title", "利齿"},
			{"desc", "鳄鱼会减慢受害者走路的速度!"},
		},
		new Dictionary<string, string>() {
			{"title", "感染"},
			{"desc", "眼镜蛇的毒液使敌人的进攻变得缓慢!"}
		},
		new Dictionary<string, string>() {
			{"title", "保护"},
			{"desc", "头盔会增加熊猫的生命值保护它们的安全!"},
		},
		new Dictionary<string, string>() {
			{"title", "战靴"},
			{"desc", "在袋鼠的击退中使用昏迷效果! 嗷!"},
		},
		new Dictionary<string, string>() {
			{"title", "急诊"},
			{"desc", "魔力鹿角让鹿复原速度快两倍!"}
		},
		new Dictionary<string, string>() {
			{"title", "狮吼功"},
			{"desc", "狮子的大吼可以使你的动物们士气大增两倍!"}
		},
		new Dictionary<string, string>() {
			{"title", "愤怒3001"},
			{"desc", "犀牛生命值低于\n60%会暴怒!(伤害和攻击速度)"},
		}		
	};	
	
	// to be translated array of dictionaries
    internal static readonly Dictionary<string, string>[] achievementDataList_CN = new Dictionary<string, string>[69] { 
    // Data for achievement 1:
    new Dictionary<string, string>(){
		{"title", "初出茅庐"},
		{"text", "完成教学关卡."},
		}, 
    // Data for achievement 2:
    new Dictionary<string, string>(){
		{"title", "聪明猿猴"},
		{"text", "解救聪明猿猴."},
		}, 
    // Data for achievement 3:
    new Dictionary<string, string>(){
		{"title", "痛扁猩猩"},
		{"text", "解救痛扁猩猩."},
		}, 
    // Data for achievement 4:
    new Dictionary<string, string>(){
		{"title", "快爪老虎"},
		{"text", "解救快爪老虎."},
		}, 
    // Data for achievement 5:
    new Dictionary<string, string>(){
		{"title", "后袭鳄鱼"},
		{"text", "解救后袭鳄鱼."},
		}, 
    // Data for achievement 6:
    new Dictionary<string, string>(){
		{"title", "喷吐毒蛇"},
		{"text", "解救喷吐毒蛇."},
		}, 
    // Data for achievement 7:
    new Dictionary<string, string>(){
		{"title", "沙包熊猫"},
		{"text", "解救沙包熊猫."},
		}, 
    // Data for achievement 8:
    new Dictionary<string, string>(){
		{"title", "大脚袋鼠"},
		{"text", "解救大脚袋鼠."},
		}, 
    // Data for achievement 9:
    new Dictionary<string, string>(){
		{"title", "神灵雄鹿"},
		{"text", "解救神灵雄鹿."},
		}, 
    // Data for achievement 10:
    new Dictionary<string, string>(){
		{"title", "大吼狮子"},
		{"text", "解救大吼狮子."},
		}, 
    // Data for achievement 11:
    new Dictionary<string, string>(){
		{"title", "坦克犀牛3000"},
		{"text", "解救坦克犀牛3000."},
		}, 
    // Data for achievement 12:
    new Dictionary<string, string>(){
		{"title", "香蕉磁铁"},
		{"text", "解锁香蕉磁铁."},
		}, 
    // Data for achievement 13:
    new Dictionary<string, string>(){
		{"title", "椰子炮弹"},
		{"text", "解锁椰子炮弹."},
		}, 
    // Data for achievement 14:
    new Dictionary<string, string>(){
		{"title", "可疑的酒酿"},
		{"text", "解锁可疑的酒酿."},
		}, 
    // Data for achievement 15:
    new Dictionary<string, string>(){
		{"title", "竹棍"},
		{"text", "解锁竹棍."},
		}, 
    // Data for achievement 16:
    new Dictionary<string, string>(){
		{"title", "忙碌的蜂窝"},
		{"text", "解锁忙碌的蜂窝."},
		}, 
    // Data for achievement 17:
    new Dictionary<string, string>(){
		{"title", "海狸先生"},
		{"text", "解锁海狸先生."},
		}, 
    // Data for achievement 18:
    new Dictionary<string, string>(){
		{"title", "臭鱼"},
		{"text", "解锁臭鱼."},
		}, 
    // Data for achievement 19:
    new Dictionary<string, string>(){
		{"title", "伐木工打击者"},
		{"text", "一共击倒100个伐木工."},
		}, 
    // Data for achievement 20:
    new Dictionary<string, string>(){
		{"title", "伐木工复仇者"},
		{"text", "一共击倒500个伐木工."},
		}, 
    // Data for achievement 21:
    new Dictionary<string, string>(){
		{"title", "伐木工毁来者"},
		{"text", "一共击倒1000个伐木工."},
		}, 
    // Data for achievement 22:
    new Dictionary<string, string>(){
		{"title", "伐木工暗杀者"},
		{"text", "一共击倒2000个伐木工."},
		}, 
    // Data for achievement 23:
    new Dictionary<string, string>(){
		{"title", "伐木工兽噬者"},
		{"text", "一共击倒3000个伐木工."},
		}, 
    // Data for achievement 24:
    new Dictionary<string, string>(){
		{"title", "树叶采集者"},
		{"text", "一共搜集100片树叶."},
		}, 
    // Data for achievement 25:
    new Dictionary<string, string>(){
		{"title", "树叶迷恋者"},
		{"text", "一共搜集500片树叶."},
		}, 
    // Data for achievement 26:
    new Dictionary<string, string>(){
		{"title", "树叶大丰收"},
		{"text", "一共搜集1000片树叶."},
		}, 
    // Data for achievement 27:
    new Dictionary<string, string>(){
		{"title", "树叶土豪"},
		{"text", "一共搜集5000片树叶."},
		}, 
    // Data for achievement 28:
    new Dictionary<string, string>(){
		{"title", "树叶银行"},
		{"text", "一共搜集15000片树叶."},
		}, 
    // Data for achievement 29:
    new Dictionary<string, string>(){
		{"title", "热爱自然"},
		{"text", "在关卡模式中一共保护了10棵树."},
		}, 
    // Data for achievement 30:
    new Dictionary<string, string>(){
		{"title", "拥抱大树"},
		{"text", "在关卡模式中一共保护了50棵树."},
		}, 
    // Data for achievement 31:
    new Dictionary<string, string>(){
		{"title", "森林居民"},
		{"text", "在关卡模式中一共保护了100棵树."},
		}, 
    // Data for achievement 32:
    new Dictionary<string, string>(){
		{"title", "森林卫士"},
		{"text", "在关卡模式中一共保护了500棵树."},
		}, 
    // Data for achievement 33:
    new Dictionary<string, string>(){
		{"title", "森林守护神"},
		{"text", "在关卡模式中一共保护了1000棵树."},
		}, 
    // Data for achievement 34:
    new Dictionary<string, string>(){
		{"title", "森林英雄"},
		{"text", "全部通关啦!."},
		}, 
    // Data for achievement 35:
    new Dictionary<string, string>(){
		{"title", "开启生存模式"},
		{"text", "解锁生存模式."},
		}, 
    // Data for achievement 36:
    new Dictionary<string, string>(){
		{"title", "户外小白"},
		{"text", "在生存模式中坚持了5分钟."},
		}, 
    // Data for achievement 37:
    new Dictionary<string, string>(){
		{"title", "与自然同在"},
		{"text", "在生存模式中坚持了10分钟."},
		}, 
    // Data for achievement 38:
    new Dictionary<string, string>(){
		{"title", "丛林战士"},
		{"text", "在生存模式中坚持了20分钟."},
		}, 
    // Data for achievement 39:
    new Dictionary<string, string>(){
		{"title", "你就是野兽"},
		{"text", "在生存模式中坚持了30分钟."},
		}, 
    // Data for achievement 40:
    new Dictionary<string, string>(){
		{"title", "超级人猿泰山"},
		{"text", "在生存模式中坚持了1小时."},
		}, 
    // Data for achievement 41:
    new Dictionary<string, string>(){
		{"title", "挑战自我-初级"},
		{"text", "玩了10次生存模式游戏."},
		}, 
    // Data for achievement 42:
    new Dictionary<string, string>(){
		{"title", "挑战自我-高级"},
		{"text", "玩了50次生存模式游戏."},
		}, 
    // Data for achievement 43:
    new Dictionary<string, string>(){
		{"title", "挑战自我-专家"},
		{"text", "玩了100次生存模式游戏."},
		}, 
    // Data for achievement 44:
    new Dictionary<string, string>(){
		{"title", "挑战自我-大师"},
		{"text", "玩了300次生存模式游戏."},
		}, 
    // Data for achievement 45:
    new Dictionary<string, string>(){
		{"title", "士兵"},
		{"text", "在一局生存模式战斗中击倒10个伐木工."},
		}, 
    // Data for achievement 46:
    new Dictionary<string, string>(){
		{"title", "军曹"},
		{"text", "在一局生存模式战斗中击倒50个伐木工."},
		}, 
    // Data for achievement 47:
    new Dictionary<string, string>(){
		{"title", "将军"},
		{"text", "在一局生存模式战斗中击倒200个伐木工."},
		}, 
    // Data for achievement 48:
    new Dictionary<string, string>(){
		{"title", "元帅"},
		{"text", "在一局生存模式战斗中击倒500个伐木工."},
		}, 
    // Data for achievement 49:
    new Dictionary<string, string>(){
		{"title", "省吃俭用"},
		{"text", "在一局战斗中节省下100个食物."},
		}, 
    // Data for achievement 50:
    new Dictionary<string, string>(){
		{"title", "家有余粮"},
		{"text", "在一局战斗中节省下500个食物."},
		}, 
    // Data for achievement 51:
    new Dictionary<string, string>(){
		{"title", "水果店主"},
		{"text", "在一局战斗中节省下1000个食物."},
		}, 
    // Data for achievement 52:
    new Dictionary<string, string>(){
		{"title", "美食天王"},
		{"text", "在一局战斗中节省下3000个食物."},
		}, 
    // Data for achievement 53:
    new Dictionary<string, string>(){
		{"title", "最爱瓜瓜"},
		{"text", "购买了100个治愈瓜瓜."},
		}, 
    // Data for achievement 54:
    new Dictionary<string, string>(){
		{"title", "毒师"},
		{"text", "购买了100个致命真菌."},
		}, 
    // Data for achievement 55:
    new Dictionary<string, string>(){
		{"title", "物理学家"},
		{"text", "购买了100个永久磁铁."},
		}, 
    // Data for achievement 56:
    new Dictionary<string, string>(){
		{"title", "大胃王"},
		{"text", "购买了100个伐木工汉堡."},
		}, 
    // Data for achievement 57:
    new Dictionary<string, string>(){
		{"title", "时间旅行者"},
		{"text", "购买了100个时间绝招."},
		}, 
    // Data for achievement 58:
    new Dictionary<string, string>(){
		{"title", "四川人"},
		{"text", "购买了100个辣椒."},
		}, 
    // Data for achievement 59:
    new Dictionary<string, string>(){
		{"title", "假摔专家"},
		{"text", "购买了100顶可可的伐木工帽子."},
		}, 
    // Data for achievement 60:
    new Dictionary<string, string>(){
		{"title", "最高统帅"},
		{"text", "所有动物升级到最高级."},
		}, 
    // Data for achievement 61:
    new Dictionary<string, string>(){
		{"title", "魔法师"},
		{"text", "所有技能升级到最高级."},
		}, 
    // Data for achievement 62:
    new Dictionary<string, string>(){
		{"title", "SL大法好"},
		{"text", "使用20次重置升级."},
		}, 
    // Data for achievement 63:
    new Dictionary<string, string>(){
		{"title", "探险家"},
		{"text", "解锁所有地图."},
		}, 
    // Data for achievement 64:
    new Dictionary<string, string>(){
		{"title", "动物园长"},
		{"text", "解锁所有的动物槽."},
		}, 
    // Data for achievement 65:
    new Dictionary<string, string>(){
		{"title", "驯兽师"},
		{"text", "解锁所有动物的特殊技能."},
		}, 
    // Data for achievement 66:
    new Dictionary<string, string>(){
		{"title", "马戏班主"},
		{"text", "所有动物的特殊技能升级到最高级."},
		}, 
    // Data for achievement 67:
    new Dictionary<string, string>(){
		{"title", "有钱猴"},
		{"text", "消费了1000颗橡果子."},
		}, 
    // Data for achievement 68:
    new Dictionary<string, string>(){
		{"title", "土豪猴"},
		{"text", "消费了10000颗橡果子."},
		}, 
    // Data for achievement 69:
    new Dictionary<string, string>(){
		{"title", "国王猴"},
		{"text", "消费了30000颗橡果子."},
		},
	};
	
	// Change text in all arrays to ones
	internal static void SetLanguage(languages lang) {
		// Only languages.cn has a case. Any other value matches nothing and returns with every
		// table untouched, so passing another language after Chinese has been applied does not
		// bring English back.
		switch(lang) {
		// The steps below run in a fixed order: the general dictionary swap, then the data copies,
		// then the currency label, and finally TranslateStaticText. The last step depends on the
		// swap having already happened.
		case languages.cn:
			// After this assignment GetText consults only the CN dictionary. The English
			// dictionary object is no longer reachable through generalText, and this class holds
			// no other reference to it.
			generalText = generalText_CN;
			// The array reference itself is replaced, so later writes through
			// DataManager.shareSentences change shareSentences_CN, and the share text no longer
			// depends on the English array.
			DataManager.shareSentences = shareSentences_CN;
			
			// Replacing default strings in array with new ones
			for(int i = 0; i < DataManager.unitUpgradeDataList.Length; i++) {
				// Bounds the copy by the shorter of the two arrays. Extra CN entries are ignored,
				// and DataManager slots at or beyond unitUpgradeDataList_CN.Length (11) keep their
				// current dictionaries. For example, with 13 DataManager slots, indices 11 and 12
				// would stay as they were.
				if(unitUpgradeDataList_CN.Length > i) {
					// Stores a reference to the CN dictionary itself rather than merging keys, so
					// the DataManager slot and unitUpgradeDataList_CN[i] become the same object. A
					// later write through either one shows up in both. Any key present only in the
					// replaced dictionary is lost; for example, the first CN entry has just title,
					// text and special.
					DataManager.unitUpgradeDataList[i] = unitUpgradeDataList_CN[i];
				}
			}
			
			// The same bounded, reference-replacing copy as for units, limited here to the 8
			// action entries. The DataManager array object itself is kept, and only its elements
			// change.
			for(int i = 0; i < DataManager.actionUpgradeDataList.Length; i++) {
				// Once i reaches 8, the guard stops the copy, so longer DataManager lists keep
				// their existing trailing entries.
				if(actionUpgradeDataList_CN.Length > i) {
					DataManager.actionUpgradeDataList[i] = actionUpgradeDataList_CN[i];
				}
			}
			
			// Replaces at most 3 slots. Each becomes the very dictionary held in
			// specialUnlockUpgradeDataList_CN, with the same sharing of writes described for the
			// unit list.
			for(int i = 0; i < DataManager.specialUnlockUpgradeDataList.Length; i++) {
				if(specialUnlockUpgradeDataList_CN.Length > i) {
					DataManager.specialUnlockUpgradeDataList[i] = specialUnlockUpgradeDataList_CN[i];
				}
			}
			
			// Tooltip strings are replaced one element at a time inside the existing
			// DataManager.tooltipText array. This differs from shareSentences, whose whole array
			// reference is swapped. Index i must hold the same tip in both arrays for the right
			// hint to appear.
			for(int i = 0; i < DataManager.tooltipText.Length; i++) {
				// When tooltipText_CN is shorter than DataManager.tooltipText, the tips past its
				// end keep their current text. Those can include English strings already edited by
				// ReplaceTapWithClick.
				if(tooltipText_CN.Length > i) {
					DataManager.tooltipText[i] = tooltipText_CN[i];
				}
			}
			
			// Replacing store item dictionary's value
			for(int i = 0; i < SManager.sData.Length; i++) {
				// Unlike the upgrade lists, the store dictionaries stay in place and only two keys
				// are overwritten. Keys other than "title" and "desc" in SManager.sData[i] survive
				// the switch. The indexer assignment also adds either key if it was missing.
				// Reading a key that a CN entry lacks would throw KeyNotFoundException, but every
				// one of the 30 sData_CN entries holds both keys.
				if(sData_CN.Length > i) {
					// Entries are paired by position, so sData_CN[i] must describe the same store
					// item as SManager.sData[i]. A reordering on either side would attach the
					// wrong title and description to an item.
					SManager.sData[i]["title"] = sData_CN[i]["title"];
					SManager.sData[i]["desc"] = sData_CN[i]["desc"];
				}
			}
			
			// Replacing achievement dictionary's value
			for(int i = 0; i < AchieveManager.achievementDataList.Length; i++) {
				// Same in-place update as the store items, applied to the "title" and "text" keys
				// of each achievement. Each of the 69 CN entries holds both keys, so the reads
				// here do not throw. Achievement slots beyond index 68 keep their current wording.
				if(achievementDataList_CN.Length > i) {
					AchieveManager.achievementDataList[i]["title"] = achievementDataList_CN[i]["title"];
					AchieveManager.achievementDataList[i]["text"] = achievementDataList_CN[i]["text"];
				}
			}
			
			// Overwrites the currency label held by SManager with the CN string. Nothing shown in
			// this method saves the previous value.
			SManager.currency = "元";
			// Must stay after the generalText swap, since every GetText call inside
			// TranslateStaticText would otherwise return English. It only touches objects of the
			// scene active at this moment; objects created by scenes loaded later need another
			// call to TranslateStaticText.
			TranslateStaticText(languages.cn);
			break;	
		}
	}
	
	// Replaces the word tap with click
	internal static void ReplaceTapWithClick() {
		// String.Replace here is case-sensitive, so every occurrence of "Tap" in a tip is
		// rewritten but a lowercase "tap" is not. For example, "Tap the bag" becomes "Click the
		// bag". A null element in the array would throw NullReferenceException on Replace.
		for(int i = 0; i < DataManager.tooltipText.Length; i++) {
			// Each element is reassigned rather than edited, because strings are immutable and
			// Replace returns a new string.
			DataManager.tooltipText[i] = DataManager.tooltipText[i].Replace("Tap", "Click");
		}
		// exceptions
		DataManager.tooltipText[3] = "Hold down the mouse button infront of me to move forward.";
		// The two fixed strings are written after the loop, so they replace whatever the loop
		// produced for slots 3 and 13. The array needs at least 14 elements, or these writes throw
		// IndexOutOfRangeException. If SetLanguage(languages.cn) ran earlier, these English
		// strings also overwrite the Chinese tips copied into those two slots.
		DataManager.tooltipText[13] = "(Tip: The ground can be dangerous.\nHold down the mouse button on the left side to walk back.\nI'll climb up on the trees automatically.)";
	}
	
	// Translation of static text in menu scenes
	internal static void TranslateStaticText(languages lang) {
		// As in SetLanguage, only languages.cn does anything. Any other value leaves every text
		// mesh unchanged.
		switch(lang) {
		case languages.cn:			
			// The checks below read GameManager.instance.gameScene and PrefabManager.instance
			// without a null check, so both singletons must exist when this runs. Each scene block
			// only touches objects that belong to that scene.
			if(GameManager.instance.gameScene == gameScenes.mainMenu) {
				// Menu scene buttons
				if(PrefabManager.instance.facebookButton != null) { 				
					// Each button is handled only when its prefab field is set, so a main menu
					// built without one of these buttons skips it instead of throwing. Every
					// button here gets the same SetLayer call with layer 1.
					GameManager.SetLayer(PrefabManager.instance.facebookButton, 1);  		
				}
				if(PrefabManager.instance.twitterButton != null) { 				
					GameManager.SetLayer(PrefabManager.instance.twitterButton, 1);  		
				}
				
				// The feedback, store-service and connect buttons below repeat the same guarded
				// SetLayer pattern. Adding a new button means adding one more null-checked call of
				// the same form.
				if(PrefabManager.instance.mailFeedbackButton != null) { 				
					GameManager.SetLayer(PrefabManager.instance.mailFeedbackButton, 1);  		
				}
				if(PrefabManager.instance.googlePlayButton != null) { 				
					GameManager.SetLayer(PrefabManager.instance.googlePlayButton, 1);  		
				}
				if(PrefabManager.instance.googlePlayConnectButton != null) { 				
					GameManager.SetLayer(PrefabManager.instance.googlePlayConnectButton, 1);  		
				}
				if(PrefabManager.instance.amazonButton != null) { 				
					GameManager.SetLayer(PrefabManager.instance.amazonButton, 1);  		
				}
				if(PrefabManager.instance.amazonConnectButton != null) { 				
					GameManager.SetLayer(PrefabManager.instance.amazonConnectButton, 1);  		
				}
				// The leaderboard settings button gets the same layer change as the others. The
				// field is null-checked, so scenes without it are unaffected.
				if(PrefabManager.instance.leaderboardSettingsButton != null) { 				
					GameManager.SetLayer(PrefabManager.instance.leaderboardSettingsButton, 1);  		
				}
				// Select slot window
				if(PrefabManager.instance.saveSlotTitle != null) { 				
					// GetText returns an empty string for an unknown key, so a misspelled key here
					// would blank the title rather than keep the prefab's original text.
					PrefabManager.instance.saveSlotTitle.text = GetText("pick save slot");
				}
				if(PrefabManager.instance.saveSlotConfirmText != null) { 				
					// The delete-confirm text includes its own line break, so the key's value, not
					// this code, controls how it wraps.
					PrefabManager.instance.saveSlotConfirmText.text = GetText("delete confirm text");
				}
				
				// Credits and legal window
				if(PrefabManager.instance.creditsTitleCredits != null) { 				
					// Each credits-window title gets text, a 0.15 character size, and, when
					// fontTitle exists, that font and its material. Without fontTitle, the title
					// keeps its prefab font but still takes the new text and size.
					PrefabManager.instance.creditsTitleCredits.text = GetText("credits");
					PrefabManager.instance.creditsTitleCredits.characterSize = 0.15f;
					if(PrefabManager.instance.fontTitle != null) {
						PrefabManager.instance.creditsTitleCredits.font = PrefabManager.instance.fontTitle.font; 
						// Assigning sharedMaterial points this renderer at the very material
						// object fontTitle's renderer uses, so the text draws with that font's
						// material. Setting the font alone would leave the renderer's previous
						// material in place.
						PrefabManager.instance.creditsTitleCredits.gameObject.GetComponent<Renderer>().sharedMaterial = 
							PrefabManager.instance.fontTitle.GetComponent<Renderer>().sharedMaterial;
					}
				}
				if(PrefabManager.instance.creditsTextCredits != null) { 				
					PrefabManager.instance.creditsTextCredits.text = GetText("credits text");
					// The line spacing of 1.07 is tuned for the CN credits text, whose blank lines
					// are fewer than in the English value.
					PrefabManager.instance.creditsTextCredits.lineSpacing = 1.07f;
				}
				// Only the size and line spacing of the bold credits mesh change; its text is not
				// replaced. The 2.6 spacing stretches its lines apart.
				if(PrefabManager.instance.creditsTextBoldCredits != null) { 				
					PrefabManager.instance.creditsTextBoldCredits.characterSize = 0.14f;
					PrefabManager.instance.creditsTextBoldCredits.lineSpacing = 2.6f;
				}
				// The legal title follows the same text, size, font and material steps as the
				// credits title, with the same guard on fontTitle.
				if(PrefabManager.instance.creditsTitleLegal != null) { 				
					PrefabManager.instance.creditsTitleLegal.text = GetText("legal");
					PrefabManager.instance.creditsTitleLegal.characterSize = 0.15f;
					if(PrefabManager.instance.fontTitle != null) {
						PrefabManager.instance.creditsTitleLegal.font = PrefabManager.instance.fontTitle.font;
						PrefabManager.instance.creditsTitleLegal.gameObject.GetComponent<Renderer>().sharedMaterial =
							PrefabManager.instance.fontTitle.GetComponent<Renderer>().sharedMaterial;
					}
				}
				// The legal body only gets new text; its font and size are left as set in the
				// prefab.
				if(PrefabManager.instance.creditsTextLegal != null) { 				
					PrefabManager.instance.creditsTextLegal.text = GetText("legal text");
				}
				// The about title repeats the credits title pattern: text, a 0.15 size, and then
				// the fontTitle font and material when fontTitle is set.
				if(PrefabManager.instance.creditsTitleAbout != null) { 				
					PrefabManager.instance.creditsTitleAbout.text = GetText("about");
					PrefabManager.instance.creditsTitleAbout.characterSize = 0.15f;
					if(PrefabManager.instance.fontTitle != null) {
						PrefabManager.instance.creditsTitleAbout.font = PrefabManager.instance.fontTitle.font;
						PrefabManager.instance.creditsTitleAbout.gameObject.GetComponent<Renderer>().sharedMaterial =
							PrefabManager.instance.fontTitle.GetComponent<Renderer>().sharedMaterial;
					}
				}
				// The about body only receives its translated text.
				if(PrefabManager.instance.creditsTextAbout != null) { 				
					PrefabManager.instance.creditsTextAbout.text = GetText("about text");
				}
			}
			
			// The settings window exists in both the main menu and the map scene, so this block
			// runs for either one.
			if((GameManager.instance.gameScene == gameScenes.mainMenu) || 
				(GameManager.instance.gameScene == gameScenes.mapMenu)) {
				// Setting window
				if(PrefabManager.instance.settingsTitle != null) { 				
					PrefabManager.instance.settingsTitle.text = GetText("settings");
				}
				if(PrefabManager.instance.settingsText != null) { 				
					// Always uses the "settings text" key; the "settings text kindle" entry is not
					// consulted anywhere in this method. The size and spacing are adjusted to fit
					// the shorter CN value.
					PrefabManager.instance.settingsText.text = GetText("settings text");
					PrefabManager.instance.settingsText.characterSize = 0.2f;
					PrefabManager.instance.settingsText.lineSpacing = 1.4f;
				}
			}
			// Map-scene-only objects follow. Each is null-checked except
			// DailyRewardManager.instance, which must exist whenever this block runs.
			if(GameManager.instance.gameScene == gameScenes.mapMenu) {
				// Survival mode score button
				if(PrefabManager.instance.mapScoreButton != null) { 				
					// Unlike the main-menu buttons, this call passes the button's transform. Both
					// forms end in GameManager.SetLayer with layer 1.
					GameManager.SetLayer(PrefabManager.instance.mapScoreButton.transform, 1);  		
				}
				// Rate window
				if(PrefabManager.instance.rateText != null) { 				
					// The rate window text is replaced wholesale; its line breaks come from the
					// dictionary value.
					PrefabManager.instance.rateText.text = GetText("please rate");
				}
				// Daily bonus
				if(DailyRewardManager.instance.title != null) {
					// Fetches the TextMesh from the title object on each call. The object needs a
					// TextMesh component, or the .text access throws NullReferenceException.
					DailyRewardManager.instance.title.GetComponent<TextMesh>().text = GetText("daily bonus");
				}
				// The coming-soon label gets the translated text only, without any change to its
				// size or font.
				if(PrefabManager.instance.comingSoonText != null) {
					PrefabManager.instance.comingSoonText.text = GetText("coming soon");
				}
			}
			
			// Applies to the select menu scene, where the pause window title and the stats
			// window's time label are translated.
			if(GameManager.instance.gameScene == gameScenes.selectMenu) {
				// title
				if(PrefabManager.instance.pauseWindowTitle != null) {
					PrefabManager.instance.pauseWindowTitle.text = GetText("paused");
				}
				// stats window
				if(PrefabManager.instance.timeTitleText != null) {
					PrefabManager.instance.timeTitleText.text = GetText("time");
					PrefabManager.instance.timeTitleText.characterSize = 0.12f;
					// Unlike the credits titles, this branch reads fontTitle without checking it,
					// so fontTitle must be assigned in this scene whenever timeTitleText is.
					PrefabManager.instance.timeTitleText.font = PrefabManager.instance.fontTitle.font;
					PrefabManager.instance.timeTitleText.gameObject.GetComponent<Renderer>().sharedMaterial = 
						PrefabManager.instance.fontTitle.gameObject.GetComponent<Renderer>().sharedMaterial;
					// Reading Renderer.material gives this renderer its own copy of the material
					// assigned just above. The yellow tint therefore applies only to this label
					// and does not change the shared fontTitle material. The shared material must
					// be set first, so that the copy is made from the title font's material.
					PrefabManager.instance.timeTitleText.gameObject.GetComponent<Renderer>().material.color = GuiManager.colorYellow;
				}
			}
			
			// All scenes
			if(PrefabManager.instance.tooltipText != null && PrefabManager.instance.fontBold != null) {
				// Runs in every scene, but only when both the tooltip mesh and fontBold are set.
				// The font and its shared material are switched together, as in the credits
				// titles.
				PrefabManager.instance.tooltipText.font = PrefabManager.instance.fontBold.font;
				PrefabManager.instance.tooltipText.gameObject.GetComponent<Renderer>().sharedMaterial =
					PrefabManager.instance.fontBold.gameObject.GetComponent<Renderer>().sharedMaterial;
				// The 0.185 size and 1.15 spacing are chosen for the CN tooltip strings, which
				// carry their own line breaks.
				PrefabManager.instance.tooltipText.characterSize = 0.185f;
				PrefabManager.instance.tooltipText.lineSpacing = 1.15f;
				// Shifts the tooltip up by 0.02 relative to wherever it currently is, so repeated
				// calls add up. Two calls in the same scene raise it by 0.04.
				PrefabManager.instance.tooltipText.transform.position = new Vector3(PrefabManager.instance.tooltipText.transform.position.x,
					PrefabManager.instance.tooltipText.transform.position.y + 0.02f,
					PrefabManager.instance.tooltipText.transform.position.z);
			}
			// The quit window text is translated in every scene where the prefab field is set.
			if(PrefabManager.instance.quitWindowText != null) {
				PrefabManager.instance.quitWindowText.text = GetText("quit question");
			}
			
			break;
		}	
	}
	
	// Checks dictionary and returns appropriate string
	internal static string GetText(string key) {
		// Looks the key up in whichever dictionary generalText currently refers to, so the same
		// key yields English before SetLanguage(languages.cn) and Chinese after it. A null key
		// makes ContainsKey throw ArgumentNullException.
		if (generalText.ContainsKey(key)) {
			return generalText[key];
		}else{
			// Unknown keys give an empty string instead of throwing, so callers display nothing
			// for a missing key rather than failing.
			return string.Empty;
		}
	}
	
	// Return string for ordinal
	internal static string GetOrdinal(int ordinal) {
		// Values outside 1 to 4 fall to the default case and return this literal "first" without
		// going through GetText. For example, GetOrdinal(5) returns "first" even in Chinese mode,
		// where GetOrdinal(1) would return "1".
		string ret = "first";
		// Each case maps the number to a dictionary key and translates it. For example,
		// GetOrdinal(2) looks up "second", giving "second" in English and "2" after the CN swap.
		switch (ordinal) {
			case 1:
				ret = GetText("first");
				break;
			case 2:
				ret = GetText("second");
				break;
			case 3:
				ret = GetText("third");
				break;
			case 4:
				ret = GetText("fourth");
				break;
			default:
				break;
			}
			// Returns the translated word for 1 to 4, or the untranslated default for anything
			// else, including 0 and negative values.
			return ret;
		}
		
}
