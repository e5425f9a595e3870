/*
 * Describes the client's HTTP endpoints as nested classes, each holding a path and method
 * constant, a DataSend class and, for most, a DataReceive class shaped for the reply. Each
 * DataSend field is a string initialised to its own name, so a fresh instance holds parameter
 * names, not values. Typed replies share a code, msg and data layout, with data typed by a SubData
 * class where one exists. Mission_Query.RecordsItem is the type CreditAchieveData.UpdateNetData
 * reads mission_id from.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public class CreditHttpPortData
    {
        #region ===================== 活动接口 =====================
        /// <summary>
        /// Takes one prize id; DataReceive has no fields, so nothing from the reply is mapped onto
        /// it.
        /// </summary>
        public class Get_Prize_Status
        {
            public const string portPath = "/activity/api/v1/get_prize_status";
            public const string portMethod = "GET";
            public class DataSend
            {
                public string prize_id = "prize_id";
            }

            public class DataReceive
            {
            }
        }

        /// <summary>
        /// Despite the plural name, DataSend holds a single prize_ids string, not a list.
        /// </summary>
        public class Get_Prizes_Status
        {
            public const string portPath = "/activity/api/v1/get_prizes_status";
            public const string portMethod = "GET";
            public class DataSend
            {
                public string prize_ids = "prize_ids";
            }

            public class DataReceive
            {
            }
        }

        /// <summary>
        /// Takes the same user_id and prize_id pair as Report_Claim_Prize but is sent to a
        /// different path.
        /// </summary>
        public class Report_Collect_Prize
        {
            public const string portPath = "/activity/api/v1/report_collect_prize";
            public const string portMethod = "GET";

            public class DataSend
            {
                public string user_id = "user_id";
                public string prize_id = "prize_id";
            }

            public class DataReceive
            {
            }

        }
        public class Report_Claim_Prize
        {
            public const string portPath = "/activity/api/v1/report_claim_prize";
            public const string portMethod = "GET";

            public class DataSend
            {
                public string user_id = "user_id";
                public string prize_id = "prize_id";
            }

            public class DataReceive
            {
            }
        }
        /// <summary>
        /// Takes only an activity_id, with no user_id.
        /// </summary>
        public class Get_Activity_Config
        {
            public const string portPath = "/activity/api/v1/get_activity_config";
            public const string portMethod = "GET";

            public class DataSend
            {
                public string activity_id = "activity_id";
            }

            public class DataReceive
            {
            }
        }
        /// <summary>
        /// Keyed by both user and activity, unlike Get_Activity_Config.
        /// </summary>
        public class Get_User_Activity_Account
        {
            public const string portPath = "/activity/api/v1/get_user_account";
            public const string portMethod = "GET";

            public class DataSend
            {
                public string user_id = "user_id";
                public string activity_id = "activity_id";
            }

            public class DataReceive
            {
            }

        }
        /// <summary>
        /// The widest query in the activity group: besides the two ids it takes day, page_size,
        /// page_index, event_type and rule_id.
        /// </summary>
        public class Get_User_Activity_Records
        {
            public const string portPath = "/activity/api/v1/get_user_records";
            public const string portMethod = "GET";

            public class DataSend
            {
                public string user_id = "user_id";
                public string activity_id = "activity_id";
                public string day = "day";
                public string page_size = "page_size";
                public string page_index = "page_index";
                public string event_type = "event_type";
                public string rule_id = "rule_id";
            }

            public class DataReceive
            {
            }
        }
        /// <summary>
        /// Adds a user_data field to the user and activity ids.
        /// </summary>
        public class Draw_Activity_Cash
        {
            public const string portPath = "/activity/api/v1/draw_activity_cash"; 
            public const string portMethod = "GET";
            public class DataSend
            {
                public string user_id = "user_id";
                public string activity_id = "activity_id";
                public string user_data = "user_data";
            }
            public class DataReceive
            {
            }
        }
        /// <summary>
        /// Carries identity and contact fields (real_name, id_card, phone_no) plus pay_remark and
        /// comment. Its path lies under the activity prefix; Withdraw_Request below has the same
        /// final segment under the withdraw prefix and uses POST.
        /// </summary>
        public class Withdraw_Activity_Cash
        {
            public const string portPath = "/activity/api/v1/request_withdraw";
            public const string portMethod = "GET";
            public class DataSend
            {
                public string user_id = "user_id";
                public string activity_id = "activity_id";
                public string real_name = "real_name";
                public string id_card = "id_card";
                public string phone_no = "phone_no";
                public string pay_remark = "pay_remark";
                public string comment = "comment";
            }

            public class DataReceive
            {
            }


        }
        /// <summary>
        /// Takes the same fields as Withdraw_Activity_Cash except comment.
        /// </summary>
        public class Get_Activity_Withdraw_Records
        {
            public const string portPath = "/activity/api/v1/get_withdraw_records";
            public const string portMethod = "GET";
            public class DataSend
            {
                public string user_id = "user_id";
                public string activity_id = "activity_id";
                public string real_name = "real_name";
                public string id_card = "id_card";
                public string phone_no = "phone_no";
                public string pay_remark = "pay_remark";
            }

            public class DataReceive
            {
            }
        }
        /// <summary>
        /// Pairs a user_id with the code being bound.
        /// </summary>
        public class Bind_Invitation
        {
            public const string portPath = "/invitation/api/v1/bind_invitation_code";
            public const string portMethod = "GET";
            public class DataSend
            {
                public string user_id = "user_id";
                public string code = "code";
            }

            public class DataReceive
            {
            }
        }
        /// <summary>
        /// Takes page_size but, unlike Get_User_Activity_Records, no page_index.
        /// </summary>
        public class Get_Invitation_Record
        {
            public const string portPath = "/invitation/api/v1/get_invitation_records";
            public const string portMethod = "GET";
            public class DataSend
            {
                public string user_id = "user_id";
                public string day = "day";
                public string with_detail = "with_detail";
                public string page_size = "page_size";
                public string activity_id = "activity_id";
            }

            public class DataReceive
            {
            }


        }
        #endregion


        #region ===================== 任务接口 =====================
        /// <summary>
        /// Reply data is a list with one SubDataItem per mission.
        /// </summary>
        public class Get_Mission_Info
        {
            public const string portPath = "/mission/api/v1/get_info";
            public const string portMethod = "GET";
            public class DataSend
            {
                public string user_id = "user_id";
            }

            public class DataReceive
            {
                /// <summary>
                /// code and msg sit beside data in every typed reply of the mission group.
                /// </summary>
                public int code { get; set; }
                public string msg { get; set; }
                public List<SubDataItem> data { get; set; }
            }

            public class SubDataItem
            {
                public string id { get; set; }
                public string name { get; set; }
                public string limit_type { get; set; }
                public int limit { get; set; }
                public string bonus_type { get; set; }
                public double bonus { get; set; }
                public double bonus_max { get; set; }
                /// <summary>
                /// Nullable, unlike bonus and bonus_max, so a missing or null value stays null
                /// instead of becoming 0.
                /// </summary>
                public double? daily_bonus_limit { get; set; }
                public string cost_type { get; set; }
                public double cost { get; set; }
                public bool support_multiply { get; set; }
                public bool support_client_control { get; set; }
                public int max_multiply { get; set; }
            }

        }
        /// <summary>
        /// Submits one mission run with multiple, bonus, channel and cost. The reply returns the
        /// stored record, the coin and cash deltas, the new totals and rest_count.
        /// </summary>
        public class Mission_Submit
        {
            public const string portPath = "/mission/api/v1/submit";
            public const string portMethod = "GET";
            public class DataSend
            {
                public string user_id = "user_id";
                public string mission_id = "mission_id";
                public string multiple = "multiple";
                public string bonus = "bonus";
                public string channel = "channel";
                public string cost = "cost";
            }

            public class DataReceive
            {
                public int code { get; set; }
                public string msg { get; set; }
                public SubData data { get; set; }
            }

            public class SubData
            {
                public SubmitRecord record { get; set; }
                public int coin_delta { get; set; }
                /// <summary>
                /// Coin amounts in this reply are ints and cash amounts are doubles.
                /// </summary>
                public double cash_delta { get; set; }
                public int current_coin { get; set; }
                public double current_cash { get; set; }
                public int rest_count { get; set; }
            }

            public class SubmitRecord
            {
                public string id { get; set; }
                public string user_id { get; set; }
                public string mission_id { get; set; }
                public string bonus_type { get; set; }
                public double bonus { get; set; }
                public int multiply { get; set; }
                public string cost_type { get; set; }
                public int cost { get; set; }
                public string executed_at { get; set; }
                public string multiply_at { get; set; }
            }
        }
        /// <summary>
        /// Names an earlier submission by record_id; its SubData has no members, so only code and
        /// msg carry information from the reply.
        /// </summary>
        public class Mission_Submit_Multi
        {
            public const string portPath = "/mission/api/v1/multiply";
            public const string portMethod = "GET";
            public class DataSend
            {
                public string user_id = "user_id";
                public string mission_id = "mission_id";
                public string multiple = "multiple";
                public string record_id = "record_id";
            }

            public class DataReceive
            {
                public int code { get; set; }
                public string msg { get; set; }
                public SubData data { get; set; }
            }

            public class SubData
            {

            }
        }
        /// <summary>
        /// Paged query of mission records over a number of days. CreditAchieveData.UpdateNetData
        /// walks the RecordsItem list and looks each mission_id up in the achievement config.
        /// </summary>
        public class Mission_Query
        {
            public const string portPath = "/mission/api/v1/query";
            public const string portMethod = "GET";
            public class DataSend
            {
                public string user_id = "user_id";
                public string mission_id = "mission_id";
                public string days = "days";
                public string page_size = "page_size";
                public string page_index = "page_index";
            }

            public class DataReceive
            {
                public int code { get; set; }
                public string msg { get; set; }
                public SubData data { get; set; }
            }

            /// <summary>
            /// total, page_index and page_size come back with the records; begin and end are plain
            /// strings, not parsed dates.
            /// </summary>
            public class SubData
            {
                public List<RecordsItem> records { get; set; }
                public int total { get; set; }
                public int page_index { get; set; }
                public int page_size { get; set; }
                public string begin { get; set; }
                public string end { get; set; }
            }

            public class RecordsItem
            {
                public string id { get; set; }
                public string mission_id { get; set; }
                public string bonus_type { get; set; }
                public double bonus { get; set; }
                public int multiply { get; set; }
                public string cost_type { get; set; }
                public double cost { get; set; }
                public string time { get; set; }
            }
        }
        /// <summary>
        /// Returns only a count for one mission over a number of days; the reply repeats mission_id
        /// and days alongside it.
        /// </summary>
        public class Mission_Count
        {
            public const string portPath = "/mission/api/v1/count";
            public const string portMethod = "GET";
            public class DataSend
            {
                public string user_id = "user_id";
                public string mission_id = "mission_id";
                public string days = "days";
            }

            public class DataReceive
            {
                public int code { get; set; }
                public string msg { get; set; }
                public SubData data { get; set; }
            }

            public class SubData
            {
                public string mission_id { get; set; }
                public int days { get; set; }
                public int count { get; set; }
            }
        }

        #endregion

        #region ===================== 公共接口 =====================
        /// <summary>
        /// Unlike the DataSend fields, these are static and not readonly, so one assignment changes
        /// the value for every reader.
        /// </summary>
        public class Common_Params
        {
            public static string device_id = "device_id";
            public static string platform = "platform";
            public static string package_name = "package_name";
            public static string version_code = "version_code";
            public static string timestamp = "timestamp";
            public static string sign = "sign";
        }
        /// <summary>
        /// Declares only a path and a method, with no send or reply type.
        /// </summary>
        public class Health_Check
        {
            public const string portPath = "/common/api/v1/health_check";
            public const string portMethod = "GET";
        }
        /// <summary>
        /// Stores a key and value for a user; overwritten in the reply sits at the top level rather
        /// than inside data.
        /// </summary>
        public class Store_Data
        {
            public const string portPath = "/app_login/api/v1/store_data";
            public const string portMethod = "GET";

            public class DataSend
            {
                public string user_id = "user_id";
                public string key = "key";
                public string value = "value";
            }

            public class DataReceive
            {
                public int code { get; set; }
                public string msg { get; set; }
                public bool overwritten { get; set; }
            }

        }
        /// <summary>
        /// Counterpart of Store_Data: it takes user_id and key and returns the key and value in
        /// data.
        /// </summary>
        public class Retrieve_Data
        {
            public const string portPath = "/app_login/api/v1/retrieve_data";
            public const string portMethod = "GET";

            public class DataSend
            {
                public string user_id = "user_id";
                public string key = "key";
            }

            public class DataReceive
            {
                public int code { get; set; }
                public string msg { get; set; }
                public SubData data { get; set; }
            }

            public class SubData
            {
                public string key { get; set; }
                public string value { get; set; }
            }
        }
        #endregion

        #region ===================== 注册接口 =====================
        /// <summary>
        /// Sends install time, starting coin and a risk flag; no user_id is sent and no reply type
        /// is declared.
        /// </summary>
        public class Guest_Register
        {
            public const string portPath = "/app_login/api/v1/register";
            public const string portMethod = "GET";

            public class DataSend
            {
                public string installed_ts = "installed_ts";
                public string initial_coin = "initial_coin";
                public string is_risky = "is_risky";
            }
        }
        /// <summary>
        /// Takes the same three fields as Guest_Register plus channel, app_id, and the bind_type
        /// and bind_code pair also used by Bind_Social.
        /// </summary>
        public class Guest_Register_Social
        {
            public const string portPath = "/app_login/api/v1/register_by_sns";
            public const string portMethod = "GET";

            public class DataSend
            {
                public string installed_ts = "installed_ts";
                public string initial_coin = "initial_coin";
                public string is_risky = "is_risky";
                public string channel = "channel";
                public string app_id = "app_id";
                public string bind_type = "bind_type";
                public string bind_code = "bind_code";
            }
        }
        public class Get_User_Info
        {
            public const string portPath = "/app_login/api/v1/user_info";
            public const string portMethod = "GET";

            public class DataSend
            {
                public string user_id = "user_id";
            }
        }
        /// <summary>
        /// Takes the same four fields as Bind_Social_Check.
        /// </summary>
        public class Bind_Social
        {
            public const string portPath = "/app_login/api/v1/bind";
            public const string portMethod = "GET";

            public class DataSend
            {
                public string app_id = "app_id";
                public string bind_type = "bind_type";
                public string bind_code = "bind_code";
                public string user_id = "user_id";
            }
        }
        public class Bind_Social_Check
        {
            public const string portPath = "/app_login/api/v1/bind_check";
            /// <summary>
            /// A second path with the same final segment under another prefix, declared beside
            /// portPath.
            /// </summary>
            public const string portPath_backup = "/login/api/v1/bind_check";
            public const string portMethod = "GET";

            public class DataSend
            {
                public string app_id = "app_id";
                public string bind_type = "bind_type";
                public string bind_code = "bind_code";
                public string user_id = "user_id";
            }

            public class DataReceive
            {
                public int code { get; set; }
                public string msg { get; set; }
                public SubData data { get; set; }
            }

            /// <summary>
            /// Has the same members, names and types as UserData below.
            /// </summary>
            public class SubData
            {
                public string id { get; set; }
                public string name { get; set; }
                public string avatar { get; set; }
                public string device_id { get; set; }
                public string wechat_openid { get; set; }
                public string wechat_appid { get; set; }
                public string wechat_bound_at { get; set; }
                public int coin { get; set; }
                public double cash { get; set; }
                public bool has_withdrawn { get; set; }
                public string installed_at { get; set; }
                public string inviter_id { get; set; }
                public string invitation_code { get; set; }
                public bool is_new { get; set; }
            }
        }

        /// <summary>
        /// Reply envelope around UserData; CreditLocalData.UpdateNetData reads id, wechat_openid,
        /// name, has_withdrawn and coin from its data.
        /// </summary>
        public class UserDataReceive
        {
            public int code { get; set; }
            public string msg { get; set; }
            public UserData data { get; set; }
        }

        public class UserData
        {
            public string id { get; set; }
            public string name { get; set; }
            public string avatar { get; set; }
            public string device_id { get; set; }
            public string wechat_openid { get; set; }
            public string wechat_appid { get; set; }
            public string wechat_bound_at { get; set; }
            /// <summary>
            /// coin is an int and becomes CreditLocalData's point total, while cash is a double.
            /// </summary>
            public int coin { get; set; }
            public double cash { get; set; }
            public bool has_withdrawn { get; set; }
            public string installed_at { get; set; }
            public string inviter_id { get; set; }
            public string invitation_code { get; set; }
            public bool is_new { get; set; }
        }
        #endregion

        #region ===================== 提现接口 =====================
        /// <summary>
        /// Returns past withdrawals, withdrawal missions and today_exchange_rate in one reply.
        /// </summary>
        public class Get_Withdraw_Info
        {
            public const string portPath = "/withdraw/api/v1/get_info";
            public const string portMethod = "GET";
            public class DataSend
            {
                public string user_id = "user_id";
            }

            public class DataReceive
            {
                public int code { get; set; }
                public string msg { get; set; }
                public SubData data { get; set; }
            }

            public class SubData
            {
                public List<WithdrawRecord> records { get; set; }
                public List<MissionRecord> missions { get; set; }
                /// <summary>
                /// An int, unlike the double cash fields.
                /// </summary>
                public int today_exchange_rate { get; set; }
            }

            public class WithdrawRecord
            {
                public string id { get; set; }
                public string user_id { get; set; }
                /// <summary>
                /// Each record holds the cash amount as a double and the coin count as an int, side
                /// by side.
                /// </summary>
                public double amount { get; set; }
                public int coin { get; set; }
                public string pay_remark { get; set; }
                public string requested_day { get; set; }
                public string withdraw_channel { get; set; }
                public int status { get; set; }
            }

            public class MissionRecord
            {
                public string id { get; set; }
                public double amount { get; set; }
                public int limit { get; set; }
                public string text { get; set; }
                public string description { get; set; }
            }
        }
        /// <summary>
        /// The only endpoint here declared with POST. It takes mission_id where the activity
        /// withdrawal takes activity_id, and its reply carries the same coin and cash deltas and
        /// totals as Mission_Submit, without record or rest_count.
        /// </summary>
        public class Withdraw_Request
        {
            public const string portPath = "/withdraw/api/v1/request_withdraw";
            public const string portMethod = "POST";
            public class DataSend
            {
                public string user_id = "user_id";
                public string mission_id = "mission_id";
                public string real_name = "real_name";
                public string id_card = "id_card";
                public string pay_remark = "pay_remark";
                public string comment = "comment";
                public string channel = "channel";
            }

            public class DataReceive
            {
                public int code { get; set; }
                public string msg { get; set; }
                public SubData data { get; set; }
            }

            public class SubData
            {
                public int coin_delta { get; set; }
                public double cash_delta { get; set; }
                public int current_coin { get; set; }
                public double current_cash { get; set; }
            }
        }
        #endregion
    }
}
