/*
 * Keeps trade menu captions as public static strings shared across the process, covering entrusts,
 * applications, queries, transfers and password change. Each starts empty, and InitMemu, whose
 * body is empty, changes none of them, so a caption holds whatever was last assigned to it.
 */
namespace COM.Model
{
    public class MenuFunction
    {
        /// <summary>
        /// These are neither readonly nor properties, so any code can overwrite a caption for every
        /// reader without any change notice.
        /// </summary>
        public static string buyEntrust = "";
        public static string sellEntrust = "";
        public static string buyAndSellEntrust = "";
        public static string preBuyEntrust = "";
        public static string preSellEntrust = "";
        public static string killOrderEntrust = "";
        public static string apply = "";
        public static string matchInfo = "";
        public static string luckInfo = "";
        public static string applyInfo = "";
        public static string applyHistory = "";
        public static string deliver = "";
        public static string assetAndHold = "";
        public static string todayOrder = "";
        public static string todayDeal = "";
        public static string historyOrder = "";
        public static string historyDeal = "";
        public static string tradeBalance = "";
        public static string tradeIn = "";
        public static string tradeOut = "";
        public static string tradeQuery = "";
        public static string changePwd = "";

        public static void InitMemu()
        {
        }
    }  
}
