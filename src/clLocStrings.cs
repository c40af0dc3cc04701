/*
 * Holds the game's localized texts as static arrays. Each array has five entries, one per
 * language, in the order of cLST_COUNTRY: English, European Portuguese, Brazilian Portuguese,
 * French and Chinese. An element's position is what ties it to a language, so every array must
 * keep five entries in that order, and adding a language means extending cLST_COUNTRY and every
 * array together. Many strings contain \n line breaks chosen per language, and some contain Unity
 * rich-text color tags.
 */
using UnityEngine;

public class clLocStrings : MonoBehaviour {

	// COUNTRIES
	// ---------
	public static string[] cLST_COUNTRY								= new string[]	{	"en", 	"pt", 		"br", 		"fr", 		"cn"};
	// TUTORIAL
	// --------
	public static string[] cLST_TXT_PAR_GET_READY					= new string[]	{	"get\nready...", "prepara-te...", "prepare-se...", "prêts...", "准备好..."};
	/// <summary>
	/// The French entries here and elsewhere put a space before "!" and "?", following French
	/// typography, so the spacing differs from the other languages on purpose.
	/// </summary>
	public static string[] cLST_TXT_PAR_GO							= new string[]	{	"go!", 	"começa!", 	"vai!", 	"partez !",	"冲吧！"};
	// TUTORIAL
	private static string HEX_COLOR_PURPLE							= "<color=#993366>";
	/// <summary>
	/// Static initializers run in declaration order, so these two must stay above
	/// cLST_TUTORIAL_TAP_AND_HOLD. If they were moved below it, they would still be null when it is
	/// built, and the color tags would silently vanish from the text.
	/// </summary>
	private static string HEX_COLOR_END								= "</color>";											
	/// <summary>
	/// Wraps the word for holding in a purple tag, so the English entry becomes "tap and
	/// &lt;color=#993366&gt;hold&lt;/color&gt;"; the Chinese entry carries no tag.
	/// </summary>
	public static string[] cLST_TUTORIAL_TAP_AND_HOLD				= new string[]	{	"tap and "+HEX_COLOR_PURPLE+"hold"+HEX_COLOR_END, 		"toca e "+HEX_COLOR_PURPLE+"mantém"+HEX_COLOR_END+"\no dedo", "toque e\n"+HEX_COLOR_PURPLE+"mantenha"+HEX_COLOR_END+" o dedo", "appuyez et\n"+HEX_COLOR_PURPLE+"maintenez"+HEX_COLOR_END, "按住屏幕"};
	public static string[] cLST_TUTORIAL_ANYWHERE					= new string[]	{	"[anywhere]", 	"[em qualquer lugar]", 	"[em qualquer parte]", 	"[partout]",	"任何地方"};
	public static string[] cLST_TUTORIAL_TO_SLOW_DOWN				= new string[]	{	"to slow down", "para reduzires\na velocidade", "para reduzir\na velocidade", "pour ralentir", "来减速"};
	public static string[] cLST_TUTORIAL_RELEASE					= new string[]	{	"release", 		"solta", 		"solte", 		"relâchez",	"放开手"};
	public static string[] cLST_TUTORIAL_TO_GO_FAST					= new string[]	{	"to go fast!", 	"para ires\nmais rápido!", 		"para ir\nmais rápido!", 	"pour aller\nplus vite !",	"则加速向前冲！"};
	// VIPS
	// ----
	public static string[] cLST_SUB_OPTIONS_SETTINGS_TITLE			= new string[]	{	"settings", "definições", "definições", "réglages", "设置"};
	public static string[] cLST_SUB_OPTIONS_BTN_SOUND				= new string[]	{	"sound", 	"som", 	"som", 	"son", "音效"};
	public static string[] cLST_SUB_OPTIONS_BTN_RESTORE_PURCHASES	= new string[]	{	"restore\npurchases", 	"recuperar\ncompras", 	"recuperar\ncompras", 	"restaurer\nachats", "恢复购买"};
	public static string[] cLST_SUB_OPTIONS_BTN_RESET_TUTORIAL		= new string[]	{	"reset\ntutorial", 		"repetir\ntutorial", 	"repetir\ntutorial", 	"recommencer\ntutoriel", "重置教程"};
	/// <summary>
	/// The first four languages share the same text, and only the Chinese entry differs.
	/// </summary>
	public static string[] cLST_SUB_OPTIONS_BTN_HD_FX				= new string[]	{	"hd fx", 	"hd fx", 	"hd fx", 	"hd fx", "高清特效"};
	public static string[] cLST_SUB_SHOP_TITLE 						= new string[]	{	"shop", 	"loja", 	"loja", 	"magasin", "商店"};
	public static string[] cLST_SUB_PAUSE_TITLE						= new string[]	{	"paused", 	"pausa", 	"pausado", 	"pause", "暂停"};
	public static string[] cLST_SUB_GAME_OVER_TITLE					= new string[]	{	"game over", 	"game over", 	"game over", 	"game over", "游戏结束"};
	public static string[] cLST_SUB_GAME_OVER_FREE					= new string[]	{	"free", 	"grátis", 	"grátis", 	"gratuit", "免费"};
	public static string[] cLST_SUB_GAME_OVER_DESC_SCORE				= new string[]	{	"score", 	"pontuação", 	"pontuação", 	"score", "分数"};
	public static string[] cLST_SUB_GAME_OVER_DESC_BEST				= new string[]	{	"best", 	"o teu melhor", 	"o seu melhor", 	"meilleur",	"最佳战绩"};
	public static string[] cLST_SUB_MAIN_TAP_TO					= new string[]	{	"tap to", 	"toca\npara", 	"toque\npara", 	"appuyez\npour",		"轻触"};
	/// <summary>
	/// Each entry breaks onto two lines for the no-ads button. cLVEC_SUB_MAIN_BTN_NO_ADS_TXT then
	/// gives that text's scale per language in the same order: 1.129032 on x and y for all but
	/// French, which uses 0.9, both inside the 0.7 to 1.13 range noted there.
	/// </summary>
	public static string[] cLST_SUB_MAIN_BTN_NO_ADS					= new string[]	{	"no\nads", 		"sem\nads", 	"sem\nads", 	"pas\npubs",			"去除\n广告"};
	// [0.7~1.13]
	public static Vector3[] cLVEC_SUB_MAIN_BTN_NO_ADS_TXT			= new Vector3[]{	new Vector3(1.129032f,1.129032f,1.0f), 	new Vector3(1.129032f,1.129032f,1.0f), 	new Vector3(1.129032f,1.129032f,1.0f), 	new Vector3(0.9f,0.9f,1.0f), new Vector3(1.129032f,1.129032f,1.0f)};
	// SHARE
	// -----
	public static string[] cLST_SHARE_OMG_I_JUST_SCORED				= new string[]	{	"OMG! I just scored", 	"OMG! Consegui", 	"OMG! Consegui", "OMG ! j'ai fait", "棒呆了！我刚在#SlowDown上得了"};
	/// <summary>
	/// This piece and cLST_SHARE_OMG_I_JUST_SCORED read as text before and after a score. The
	/// Portuguese and French endings supply the word for points, and the Chinese entries move the
	/// hashtag into the first piece.
	/// </summary>
	public static string[] cLST_SHARE_ON_SLOW_DOWN					= new string[]	{	"in #SlowDown!", 				"pontos no #SlowDown!",		"pontos no #SlowDown!",		"points à #SlowDown !","分！"};
	public static string[] cLST_SHARE_CAN_YOU_BEAT_MY_SCORE			= new string[]	{	"Can you beat my score?", 	"Consegues bater o meu recorde?",	"Você consegue fazer mais pontos?",	"Peux-tu me battre ?",	"你能打破我的纪录吗？"};
	// POPUPS
	// ------
	public static string[] cLST_POPUP_TITLE_TUTORIAL					= new string[]	{	"tutorial", 												"tutorial", 	"tutorial", 	"tutoriel",	"教程"};
	/// <summary>
	/// Line counts differ by language: the English message breaks into three lines and the European
	/// Portuguese one into four.
	/// </summary>
	public static string[] cLST_POPUP_MSG_WILL_SHOW_NEXT_TIME_PLAY_GAME	= new string[]	{	"the tutorial will\nshow next time\nyou play the game!", 	"o tutorial irá\naparecer na\npróxima vez\nque jogares!", 	"o tutorial irá\nsurgir na próxima vez\nque você jogar!", "le tutoriel va\ns'afficher à la\nprochaine partie !","教程将在\n下次玩游戏时\n出现"};
	/// <summary>
	/// Identical in all five languages, but kept as a five-entry array so it has the same shape as
	/// every other text.
	/// </summary>
	public static string[] cLST_POPUP_BTN_OK							= new string[]	{	"ok", 	"ok", 	"ok", 	"ok","ok"};
	public static string[] cLST_POPUP_TITLE_PLEASE_WAIT					= new string[]	{	"please wait", 	"espera por favor", 	"espere por favor", 	"patientez","请稍候"};
	public static string[] cLST_POPUP_MSG_CONNECTING_TO_THE_STORE		= new string[]	{	"connecting to\nthe store...",	"ligando-se\nà loja...", 	"ligando-se \nà loja...", 	"connection\nau magasin...","连接至\n商店中..."};
	public static string[] cLST_POPUP_TITLE_FREE_STARS					= new string[]	{	"free stars", 	"estrelas grátis", 	"estrelas grátis", 	"étoiles gratuites","免费的星星"};
	public static string[] cLST_POPUP_MSG_PLEASE_WAIT					= new string[]	{	"please wait...", 	"espera por favor", 	"espere por favor", 	"patientez","请稍候"};
	public static string[] cLST_POPUP_TITLE_CONGRATULATIONS				= new string[]	{	"congratulations!", 	"parabéns", 	"parabéns", 	"félicitation !",	"恭喜！"};
	public static string[] cLST_POPUP_MSG_YOU_EARNED					= new string[]	{	"you got", 				"recebeste", 	"recebeu", 		"vous avez gagné",	"你得到"};
	public static string[] cLST_POPUP_TITLE_OOPS						= new string[]	{	"oops!", 	"oops!", 	"oops!", 	"oops !",	"oops!"};
	public static string[] cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER		= new string[]	{	"please try\nagain later...", 	"por favor\ntenta mais\ntarde...", 	"por favor\ntente mais\ntarde...", 	"merci de\nréessayer\nplus tard...",	"一会儿再\n试试吧..."};
	public static string[] cLST_POPUP_TITLE_ERROR						= new string[]	{	"error", 	"erro", 	"erro", 	"erreur","错误"};
	public static string[] cLST_POPUP_MSG_TRANSACTION_FAILED			= new string[]	{	"transaction\nfailed!", 	"a compra falhou!", 	"a compra falhou!", 	"transaction\néchouée !",	"交易失败！"};
	public static string[] cLST_POPUP_TITLE_ALERT						= new string[]	{	"alert", 	"alerta", 	"alerta", 	"alerte","警告"};
	public static string[] cLST_POPUP_MSG_TRANSACTIONS_HAVE_BEEN_RESTORED= new string[]	{	"transactions \nrestored!", 	"as compras foram\nrecuperadas!", 	"as compras foram\nrecuperadas!", 	"transaction\nrestaurée !","交易已恢复"};
	public static string[] cLST_POPUP_TITLE_NOT_ENOUGH_STARS			= new string[]	{	"not enough stars!", 	"estrelas\ninsuficientes!", 	"estrelas\ninsuficientes!", 	"pas assez\nd'étoiles !","没有足够\n的星星！"};
	public static string[] cLST_POPUP_MSG_COLLECT_SOME_MORE_START_TRY_AGAIN= new string[]	{	"collect some more stars\nand try again!", 	"apanha mais estrelas\ne tenta novamente!", 	"pegue mais estrelas\ne tente novamente!", 	"collectez plus\nd'étoiles et\nréessayez !","积攒更多的\n星星再试吧！"};
}
