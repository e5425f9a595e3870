/*
 * Lists relative HTTP endpoint paths for the credit backend, grouped by first segment: app_login,
 * invitation, mission, withdraw, activity, common, mock and shumei. Every path starts with a slash
 * and contains an api/v1 segment. Because each one is const, its value is fixed at compile time in
 * any code that uses it.
 */
namespace Ixberex
{
    public class CreditHttpApiPath
    {
        public const string REGISTER_GUEST = "/app_login/api/v1/register";

        public const string REGISTER_GUEST_SNS = "/app_login/api/v1/register_by_sns";

        public const string GET_USER_INFO = "/app_login/api/v1/user_info";

        public const string BIND_SNS = "/app_login/api/v1/bind";

        public const string BIND_SNS_CHECK = "/app_login/api/v1/bind_check";

        public const string BIND_INVITE = "/invitation/api/v1/bind_invitation_code";

        public const string GET_INVITE_RECORDS = "/invitation/api/v1/get_invitation_records";

        public const string GET_MISSION_INFO = "/mission/api/v1/get_info";

        public const string MISSION_SUBMIT = "/mission/api/v1/submit";

        public const string MISSION_SUBMIT_MULTIPLY = "/mission/api/v1/multiply";

        public const string MISSION_QUERY = "/mission/api/v1/query";

        public const string MISSION_COUNT = "/mission/api/v1/count";

        public const string GET_WITHDRAW_INFO = "/withdraw/api/v1/get_info";

        public const string REQUEST_WITHDRAW = "/withdraw/api/v1/request_withdraw";

        /// <summary>
        /// Data storage and retrieval sit under the app_login group, not in a group of their own.
        /// </summary>
        public const string STORE_DATA = "/app_login/api/v1/store_data";

        public const string RETRIEVE_DATA = "/app_login/api/v1/retrieve_data";

        public const string GET_PRIZE_STATUS = "/activity/api/v1/get_prize_status";

        /// <summary>
        /// Differs from GET_PRIZE_STATUS only by the plural prizes segment, so the two are easy to
        /// swap by mistake.
        /// </summary>
        public const string GET_PRIZES_STATUS = "/activity/api/v1/get_prizes_status";

        public const string REPORT_COLLECT_PRIZE = "/activity/api/v1/report_collect_prize";

        public const string REPORT_CLAIM_PRIZE = "/activity/api/v1/report_claim_prize";

        public const string GET_ACTIVITY_CONF = "/activity/api/v1/get_activity_config";

        public const string GET_ACTIVITY_USER_ACCOUNT = "/activity/api/v1/get_user_account";

        public const string GET_ACTIVITY_USER_RECORDS = "/activity/api/v1/get_user_records";

        public const string DRAW_ACITIVITY_CASH = "/activity/api/v1/draw_activity_cash";

        /// <summary>
        /// This is a separate withdraw route from REQUEST_WITHDRAW and belongs to the activity
        /// group.
        /// </summary>
        public const string REQUEST_ACTIVITY_WITHDRAW = "/activity/api/v1/request_withdraw";

        public const string GET_ACTIVITY_WITHDRAW_RECORDS = "/activity/api/v1/get_withdraw_records";

        public const string HEALTH_CHECK = "/common/api/v1/health_check";

        /// <summary>
        /// The braces are literal characters in this non-interpolated string, so the dealer_id
        /// placeholder has to be replaced before the path is requested.
        /// </summary>
        public const string MOCK_ACCOUNT = "/mock/yzh/api/v1/callback/{{dealer_id}}";

        public const string SHUMEI_REPORT_DEVICE_ID = "/shumei/api/v1/report_device_id";
    }
}
