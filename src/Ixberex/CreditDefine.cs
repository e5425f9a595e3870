/*
 * Holds string constants for the credit feature: a day key, event and limit names, mission
 * identifiers and types, credit currencies and result messages. The CODE_ values are
 * human-readable Chinese message text, not numeric codes, so any comparison against them matches
 * the text exactly. Every member is const, so each value is copied into the code that uses it at
 * compile time, and changing one means rebuilding those callers.
 */
namespace Ixberex
{
    public class CreditDefine
    {
        /// <summary>
        /// The stored value differs from the constant's name, so anything reading it by hand must
        /// use the text on the right.
        /// </summary>
        public const string SIGN_DAY_KEY = "Creditest_StartDate";
        public const string EVT_SHARE = "Credit_Share";
        public const string DAILY_WHEEL_LIMIT = "DAILY_WHEEL_LIMIT";
        public const string DAILY_AD_LIMIT = "DAILY_AD_LIMIT";
        public const string AD_REWARD_CREDIT = "AD_REWARD_CREDIT";
        public const string DAILY_SHARE_CREDIT = "DAILY_SHARE_CREDIT";
        public const string DAILY_JACKPOT_CREDIT = "DAILY_JACKPOT_CREDIT";
        public const string MOCK_APP_ID = "mock_appid";
        public const string SOCIAL_WECHAT = "wechat";
        public const string MISSION_DAILY_BONUS = "daily_bigbonus";
        public const string MISSION_DAILY_SHARE = "daily_share";
        public const string MISSION_DAILY_VIDEO = "daily_videoreward";
        public const string MISSION_DAILY_SPIN = "daily_roulette";
        public const string MISSION_TYPE_GLOBAL = "global";
        public const string MISSION_TYPE_DAILY = "daily";
        public const string CREDIT_COIN = "coin";
        public const string CREDIT_CASH = "cash";
        public const string CODE_OK = "操作成功";
        public const string CODE_ERR = "操作失败";
        public const string CODE_ERR_PARAM = "参数错误";
        public const string CODE_ERR_SIGN = "签名错误";
        public const string CODE_ERR_SERVER = "服务器错误";
        public const string CODE_MISSION_GLOBAL_COUNT = "超出全局次数限制";
        public const string CODE_MISSION_DAILY_COUNT = "超出每日次数限制";
        public const string CODE_MISSION_DAYS_INTERVAL = "超出最短天数间隔限制";
        public const string CODE_MISSION_MINUTES_INTERVAL = "超出最短分钟数间隔限制";
        public const string CODE_MISSION_DAILY_BONUS = "超出当日任务奖励限额";
        public const string CODE_MISSION_BONUS_MAX = "超出任务单次奖励限制";
        public const string CODE_MULTIPLY_TWICE = "已经翻倍过了";
        public const string CODE_MULTIPLY_TIMEOUT = "已过可翻倍时间";
        public const string CODE_MULTIPLY_UNSUPPORTED = "奖励不支持翻倍";
        public const string CODE_MULTIPLY_TOO_BIG = "翻倍倍数异常";
        public const string CODE_MULTIPLY_ZERO_BONUS = "奖励为0,不可翻倍";
    }
}
