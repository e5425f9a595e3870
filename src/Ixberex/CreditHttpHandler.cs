/*
 * Wraps the credit server's HTTP API with RestClient. Each call except HealthCheck starts from a
 * shared set of device and app fields and adds its own parameters, using key names read from the
 * fields of a new request-data object. It signs the whole set with an MD5 digest over the sorted
 * pairs. Most calls send the pairs as a GET query string, while the withdraw call posts them as a
 * JSON body. On a 200 reply with no error text, LitJson parses the body into the matching reply
 * type for the callback; status and transport failures are only logged and never reach a callback.
 * The class holds no state and reads the device id from the CreditServerMgr singleton at call
 * time.
 */
using Boo.Lang;
using DG.Tweening;
using LitJson;
using Proyecto26;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Ixberex.CreditHttpPortData;

namespace Ixberex
{
    /// <summary>
    /// Has no fields, so every request builds its own dictionary and two calls in flight never
    /// share one.
    /// </summary>
    public class CreditHttpHandler
    {
        /// <summary>
        /// Maps the running platform to the one-letter code sent in the common fields.
        /// </summary>
        private string GetPlatform()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return "a";
            }
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                return "i";
            }
            // Any other platform falls back to Android's code, including the Windows and macOS
            // editors, because OSXEditor is not OSXPlayer.
            return "a";
        }

        private string GetPackageName()
        {
            return Application.identifier;
        }

        /// <summary>
        /// Returns the Android versionCode as text, read through the PackageManager of the current
        /// Unity activity.
        /// </summary>
        private string GetVersionCode()
        {
            // The Java bridge is there on Android alone.
            if (Application.platform != RuntimePlatform.Android)
            {
                // iOS and every other non-Android build send "0" as the version code.
                return "0";
            }
            // Each using block disposes its Java proxy once the value has been read, releasing the
            // JNI references in reverse order.
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            using (var packageManager = activity.Call<AndroidJavaObject>("getPackageManager"))
            using (var packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", Application.identifier, 0))
            {
                // getPackageInfo is called with flags 0, which is enough to read versionCode; the
                // int is sent as a decimal string.
                return packageInfo.Get<int>("versionCode").ToString();
            }
        }

        /// <summary>
        /// Builds the request signature: a fixed prefix followed by every pair as key=value, each
        /// ending in '&amp;', in key order, so the order in which pairs were added does not matter.
        /// For example, with b=2 added before a=1, the loop appends "a=1&amp;b=2&amp;", the
        /// trailing '&amp;' is trimmed, and the MD5 is taken of the prefix plus "a=1&amp;b=2". The
        /// first pair follows the prefix with no separator, and a null value formats as empty text.
        /// The sign key must not be in args yet, or it would be hashed into its own value.
        /// </summary>
        private string GetSign(Dictionary<string, string> args)
        {
            string key = "YOUR_SIGN_KEY";
            foreach (var kv in args.OrderBy(p => p.Key))
            {
                key += string.Format("{0}={1}&", kv.Key, kv.Value);
            }
            // The loop puts an '&' after every pair, so only the one after the last pair has to
            // go.
            key = key.TrimEnd('&');
            // Lowercasing fixes the case of the hex digest, whatever case EncryptUtil.Md532
            // returns.
            return EncryptUtil.Md532(key).ToLower();
        }

        /// <summary>
        /// Creates the five fields that every signed request carries. A new dictionary is made per
        /// call because callers add their own keys and the sign to it.
        /// </summary>
        private Dictionary<string, string> GetCommonQueryBody()
        {
            var req = new Dictionary<string, string>();
            // The device id is read from the singleton when the request is built, so a later
            // change to it affects only later requests.
            req.Add(Common_Params.device_id, TSingleton<CreditServerMgr>.S.uuId);
            req.Add(Common_Params.platform, GetPlatform());
            req.Add(Common_Params.package_name, GetPackageName());
            req.Add(Common_Params.version_code, GetVersionCode());
            // The timestamp is among the signed pairs, so the signature changes as the timestamp
            // moves on even when nothing else does.
            req.Add(Common_Params.timestamp, CustomExtensions.GetTimeStampUni());
            return req;
        }

        /// <summary>
        /// Builds a JSON POST. Unlike the GET builder it adds no signature, so the caller must put
        /// the sign into args first, as WithdrawRequest does.
        /// </summary>
        private RequestHelper GetRequestHelper_Post(string path, Hash args)
        {
            RequestHelper requestHelper = new RequestHelper();
            // The path is appended directly to the configured base URL with nothing in between.
            requestHelper.Uri = CreditHttpConfig.baseUrl + path;
            requestHelper.Method = "POST";
            // RestClient takes the timeout in seconds, and both builders use 10.
            requestHelper.Timeout = 10;
            requestHelper.ContentType = "application/json";
            // LitJson writes the Hash as one flat JSON object of its pairs.
            requestHelper.BodyString = JsonMapper.ToJson(args);
            return requestHelper;
        }

        /// <summary>
        /// Builds a GET whose pairs become the query string. When a dictionary is given, it is
        /// signed and the sign is added to that same dictionary, so the caller's object changes.
        /// </summary>
        private RequestHelper GetRequestHelper_Get(string path, Dictionary<string, string> queries = null)
        {
            // A null dictionary, which HealthCheck passes, gives an unsigned request with no query
            // parameters.
            if (queries != null)
            {
                // The sign is computed before it is added, so it covers only the other pairs. Add
                // throws if a sign key is already present, so a given query body can pass through
                // this builder only once.
                queries.Add(Common_Params.sign, GetSign(queries));
            }
            RequestHelper requestHelper = new RequestHelper();
            requestHelper.Uri = CreditHttpConfig.baseUrl + path;
            requestHelper.Method = "GET";
            requestHelper.Timeout = 10;
            requestHelper.Params = queries;
            requestHelper.BodyString = null;
            requestHelper.ContentType = "application/json";
            return requestHelper;
        }

        /// <summary>
        /// 健康检查
        /// 监测系统是否正常,说明:调用本接口，会实际请求数据库
        /// </summary>
        /// <param name="callback"></param>
        public void HealthCheck(Action<string> callback)
        {
            // Unsigned call with no common fields; the raw reply text goes to the callback without
            // parsing, and the callback is not checked for null here.
            RestClient.Request(GetRequestHelper_Get(CreditHttpApiPath.HEALTH_CHECK, null)).Then((response) =>
            {
                if (response.StatusCode == 200 && String.IsNullOrEmpty(response.Error))
                {
                    callback.Invoke(response.Text);
                }
                else
                {
                    Debug.LogError(response.StatusCode + " >>> " + response.Error);
                }
            }).Catch(reject =>
            {
                // A rejected request is logged and the callback is not called.
                Debug.LogError(reject.Message);
            });
        }

        /// <summary>
        /// 获取任务列表
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="callback"></param>
        public void GetMissioninfo(string userId, Action<Get_Mission_Info.DataReceive> callback)
        {
            // The request object only supplies parameter names: its fields serve as dictionary
            // keys, and the values come from the arguments.
            Get_Mission_Info.DataSend req = new Get_Mission_Info.DataSend();
            var queryBody = GetCommonQueryBody();
            queryBody.Add(req.user_id, userId);
            RestClient.Request(GetRequestHelper_Get(CreditHttpApiPath.GET_MISSION_INFO, queryBody)).Then((response) =>
            {
                if (response.StatusCode == 200 && String.IsNullOrEmpty(response.Error))
                {
                    var rsp = JsonMapper.ToObject<Get_Mission_Info.DataReceive>(response.Text);
                    // A null parse result or a null callback skips the call without any log entry.
                    if (rsp != default(Get_Mission_Info.DataReceive) && callback != default(Action<Get_Mission_Info.DataReceive>))
                    {
                        callback.Invoke(rsp);
                    }
                }
                else
                {
                    Debug.LogError(response.StatusCode + " >>> " + response.Error);
                }
            }).Catch(reject =>
            {
                Debug.LogError(reject.Message);
            }).Catch(e => Debug.LogError(e));
        }

        /// <summary>
        /// 消费提交
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="missionId"></param>
        /// <param name="callback"></param>
        /// <param name="bonus"></param>
        /// <param name="cost"></param>
        /// <param name="multi"></param>
        public void MissionSubmit(string userId, string missionId, Action<Mission_Submit.DataReceive> callback, int bonus = 0, int cost = 0, int multi = 1)
        {
            // Bonus, cost and multiplier default to 0, 0 and 1 and are sent as decimal strings, so
            // a call with none of them passed reports multiplier 1 with no bonus and no cost.
            Mission_Submit.DataSend req = new Mission_Submit.DataSend();
            var queryBody = GetCommonQueryBody();
            queryBody.Add(req.user_id, userId);
            queryBody.Add(req.mission_id, missionId);
            queryBody.Add(req.multiple, multi.ToString());
            queryBody.Add(req.cost, cost.ToString());
            queryBody.Add(req.bonus, bonus.ToString());
            // The SDK channel is added here, in the social register and in the withdraw request,
            // but not in the other calls.
            queryBody.Add(req.channel, CustomExtensions.GetSDKChannel());
            RestClient.Request(GetRequestHelper_Get(CreditHttpApiPath.MISSION_SUBMIT, queryBody)).Then((response) =>
            {
                if (response.StatusCode == 200 && String.IsNullOrEmpty(response.Error))
                {
                    var rsp = JsonMapper.ToObject<Mission_Submit.DataReceive>(response.Text);
                    if (rsp != default(Mission_Submit.DataReceive) && callback != default(Action<Mission_Submit.DataReceive>))
                    {
                        callback.Invoke(rsp);
                    }
                }
                else
                {
                    Debug.LogError(response.StatusCode + " >>> " + response.Error);
                }
            }).Catch(reject =>
            {
                Debug.LogError(reject.Message);
            }).Catch(e => Debug.LogError(e));
        }

        /// <summary>
        /// Sends a multiplier for the record named by recordId together with the user and mission
        /// ids. The multiplier defaults to 2, and the reply has its own type.
        /// </summary>
        public void MissionSubmitMultiple(string userId, string missionId, string recordId, Action<Mission_Submit_Multi.DataReceive> callback, int multi = 2)
        {
            Mission_Submit_Multi.DataSend req = new Mission_Submit_Multi.DataSend();
            var queryBody = GetCommonQueryBody();
            queryBody.Add(req.user_id, userId);
            queryBody.Add(req.mission_id, missionId);
            queryBody.Add(req.multiple, multi.ToString());
            queryBody.Add(req.record_id, recordId);

            RestClient.Request(GetRequestHelper_Get(CreditHttpApiPath.MISSION_SUBMIT_MULTIPLY, queryBody)).Then((response) =>
            {
                if (response.StatusCode == 200 && String.IsNullOrEmpty(response.Error))
                {
                    var rsp = JsonMapper.ToObject<Mission_Submit_Multi.DataReceive>(response.Text);
                    if (rsp != default(Mission_Submit_Multi.DataReceive) && callback != default(Action<Mission_Submit_Multi.DataReceive>))
                    {
                        callback.Invoke(rsp);
                    }
                }
                else
                {
                    Debug.LogError(response.StatusCode + " >>> " + response.Error);
                }
            }).Catch(reject =>
            {
                Debug.LogError(reject.Message);
            }).Catch(e => Debug.LogError(e));
        }

        /// <summary>
        /// 查询任务记录
        /// 说明:可以查询指定任务，也可以查询所有任务;并且只能查询一定天数以内的数据
        /// 例如今天是1.2日，传入days为1，会查询1.1日和1.2日的数据
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="callback"></param>
        /// <param name="missionId"></param>
        /// <param name="days"></param>
        /// <param name="size"></param>
        /// <param name="index"></param>
        public void QueryMissionRecord(string userId, Action<Mission_Query.DataReceive> callback, string missionId = null, int days = 1, int size = 30, int index = 1)
        {
            // Paging defaults to 30 items from page index 1 over 1 day; all three numbers are sent
            // as decimal strings.
            Mission_Query.DataSend req = new Mission_Query.DataSend();
            var queryBody = GetCommonQueryBody();
            queryBody.Add(req.user_id, userId);
            // With a null or empty mission id the key is left out entirely rather than sent empty,
            // so it also stays out of the signature.
            if (!string.IsNullOrEmpty(missionId))
            {
                queryBody.Add(req.mission_id, missionId);
            }
            queryBody.Add(req.days, days.ToString());
            queryBody.Add(req.page_size, size.ToString());
            queryBody.Add(req.page_index, index.ToString());
            RestClient.Request(GetRequestHelper_Get(CreditHttpApiPath.MISSION_QUERY, queryBody)).Then((response) =>
            {
                if (response.StatusCode == 200 && String.IsNullOrEmpty(response.Error))
                {
                    var rsp = JsonMapper.ToObject<Mission_Query.DataReceive>(response.Text);
                    if (rsp != default(Mission_Query.DataReceive) && callback != default(Action<Mission_Query.DataReceive>))
                    {
                        callback.Invoke(rsp);
                    }
                }
                else
                {
                    Debug.LogError(response.StatusCode + " >>> " + response.Error);
                }
            }).Catch(reject =>
            {
                Debug.LogError(reject.Message);
            }).Catch(e => Debug.LogError(e));
        }

        /// <summary>
        /// 查询任务完成数量
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="missionId"></param>
        /// <param name="days"></param>
        /// <param name="callback"></param>
        public void QueryMissionFinishCount(string userId, string missionId, int days = 1, Action<Mission_Count.DataReceive> callback = null)
        {
            // The callback is optional. When it is null the request is still sent and the reply
            // parsed, but nothing is handed back.
            Mission_Count.DataSend req = new Mission_Count.DataSend();
            var queryBody = GetCommonQueryBody();
            queryBody.Add(req.user_id, userId);
            queryBody.Add(req.mission_id, missionId);
            queryBody.Add(req.days, days.ToString());
            RestClient.Request(GetRequestHelper_Get(CreditHttpApiPath.MISSION_COUNT, queryBody)).Then((response) =>
            {
                if (response.StatusCode == 200 && String.IsNullOrEmpty(response.Error))
                {
                    var rsp = JsonMapper.ToObject<Mission_Count.DataReceive>(response.Text);
                    if (rsp != default(Mission_Count.DataReceive) && callback != default(Action<Mission_Count.DataReceive>))
                    {
                        callback.Invoke(rsp);
                    }
                }
                else
                {
                    Debug.LogError(response.StatusCode + " >>> " + response.Error);
                }
            }).Catch(reject =>
            {
                Debug.LogError(reject.Message);
            }).Catch(e => Debug.LogError(e));
        }

        /// <summary>
        /// 保存用户数据
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <param name="callback"></param>
        public void StoreUserData(string userId, string key, string val, Action<Store_Data.DataReceive> callback = null)
        {
            // Key and value go into the query string and the signature exactly as given; a null
            // value is signed as empty text.
            Store_Data.DataSend req = new Store_Data.DataSend();
            var queryBody = GetCommonQueryBody();
            queryBody.Add(req.user_id, userId);
            queryBody.Add(req.key, key);
            queryBody.Add(req.value, val);
            RestClient.Request(GetRequestHelper_Get(CreditHttpApiPath.STORE_DATA, queryBody)).Then((response) =>
            {
                if (response.StatusCode == 200 && String.IsNullOrEmpty(response.Error))
                {
                    // The raw reply is written at error level on success as well, before parsing.
                    Debug.LogError(response.Text);
                    var rsp = JsonMapper.ToObject<Store_Data.DataReceive>(response.Text);
                    if (rsp != default(Store_Data.DataReceive) && callback != default(Action<Store_Data.DataReceive>))
                    {
                        callback.Invoke(rsp);
                    }
                }
                else
                {
                    Debug.LogError(response.StatusCode + " >>> " + response.Error);
                }
            }).Catch(reject =>
            {
                Debug.LogError(reject.Message);
            }).Catch(e => Debug.LogError(e));
        }

        /// <summary>
        /// 获取用户数据
        /// 说明:这个接口用来获取存储的数据，而不是获取用户的设备信息和登陆次数等等
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="key"></param>
        /// <param name="callback"></param>
        public void RetrieveUserData(string userId, string key, Action<Retrieve_Data.DataReceive> callback = null)
        {
            // Sends only the user id and key besides the common fields; like StoreUserData it logs
            // the raw reply at error level before parsing.
            Retrieve_Data.DataSend req = new Retrieve_Data.DataSend();
            var queryBody = GetCommonQueryBody();
            queryBody.Add(req.user_id, userId);
            queryBody.Add(req.key, key);
            RestClient.Request(GetRequestHelper_Get(CreditHttpApiPath.RETRIEVE_DATA, queryBody)).Then((response) =>
            {
                if (response.StatusCode == 200 && String.IsNullOrEmpty(response.Error))
                {
                    Debug.LogError(response.Text);
                    var rsp = JsonMapper.ToObject<Retrieve_Data.DataReceive>(response.Text);
                    if (rsp != default(Retrieve_Data.DataReceive) && callback != default(Action<Retrieve_Data.DataReceive>))
                    {
                        callback.Invoke(rsp);
                    }
                }
                else
                {
                    Debug.LogError(response.StatusCode + " >>> " + response.Error);
                }
            }).Catch(reject =>
            {
                Debug.LogError(reject.Message);
            }).Catch(e => Debug.LogError(e));
        }

        /// <summary>
        /// 游客登录
        /// </summary>
        /// <param name="callback"></param>
        public void RegisterGuest(Action<UserDataReceive> callback)
        {
            // Sends no user id, so the common device id is the only identity in the request.
            // installed_ts comes from GetTimeStamp rather than the GetTimeStampUni used for the
            // common timestamp. The coin and risk flags are fixed at "0".
            Guest_Register.DataSend req = new Guest_Register.DataSend();
            var queryBody = GetCommonQueryBody();
            queryBody.Add(req.installed_ts, CustomExtensions.GetTimeStamp());
            queryBody.Add(req.initial_coin, "0");
            queryBody.Add(req.is_risky, "0");
            RestClient.Request(GetRequestHelper_Get(CreditHttpApiPath.REGISTER_GUEST, queryBody)).Then((response) =>
            {
                if (response.StatusCode == 200 && String.IsNullOrEmpty(response.Error))
                {
                    var rsp = JsonMapper.ToObject<UserDataReceive>(response.Text);
                    if (rsp != default(UserDataReceive) && callback != default(Action<UserDataReceive>))
                    {
                        callback.Invoke(rsp);
                    }
                }
                else
                {
                    Debug.LogError(response.StatusCode + " >>> " + response.Error);
                }
            }).Catch(reject =>
            {
                Debug.LogError(reject.Message);
            }).Catch(e => Debug.LogError(e));
        }

        /// <summary>
        /// 通过第三方平台登录
        /// </summary>
        /// <param name="code">授权码</param>
        /// <param name="social">google/wechat</param>
        /// <param name="callback"></param>
        public void RegisterGuest(string code, string social, Action<UserDataReceive> callback)
        {
            // Overload for third-party login: the same fixed fields plus the channel, the app id
            // from CreditDefine.MOCK_APP_ID, the platform name as bind_type and the authorization
            // code as bind_code, sent to a separate path.
            Guest_Register_Social.DataSend req = new Guest_Register_Social.DataSend();
            var queryBody = GetCommonQueryBody();
            queryBody.Add(req.installed_ts, CustomExtensions.GetTimeStamp());
            queryBody.Add(req.initial_coin, "0");
            queryBody.Add(req.is_risky, "0");
            queryBody.Add(req.channel, CustomExtensions.GetSDKChannel());
            queryBody.Add(req.app_id, CreditDefine.MOCK_APP_ID);
            queryBody.Add(req.bind_type, social);
            queryBody.Add(req.bind_code, code);
            RestClient.Request(GetRequestHelper_Get(CreditHttpApiPath.REGISTER_GUEST_SNS, queryBody)).Then((response) =>
            {
                if (response.StatusCode == 200 && String.IsNullOrEmpty(response.Error))
                {
                    var rsp = JsonMapper.ToObject<UserDataReceive>(response.Text);
                    if (rsp != default(UserDataReceive) && callback != default(Action<UserDataReceive>))
                    {
                        callback.Invoke(rsp);
                    }
                }
                else
                {
                    Debug.LogError(response.StatusCode + " >>> " + response.Error);
                }
            }).Catch(reject =>
            {
                Debug.LogError(reject.Message);
            }).Catch(e => Debug.LogError(e));
        }

        /// <summary>
        /// 获取玩家信息
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="callback"></param>
        public void GetUserInfo(string userId, Action<UserDataReceive> callback)
        {
            Get_User_Info.DataSend req = new Get_User_Info.DataSend();
            var queryBody = GetCommonQueryBody();
            queryBody.Add(req.user_id, userId);
            RestClient.Request(GetRequestHelper_Get(CreditHttpApiPath.GET_USER_INFO, queryBody)).Then((response) =>
            {
                if (response.StatusCode == 200 && String.IsNullOrEmpty(response.Error))
                {
                    var rsp = JsonMapper.ToObject<UserDataReceive>(response.Text);
                    if (rsp != default(UserDataReceive) && callback != default(Action<UserDataReceive>))
                    {
                        callback.Invoke(rsp);
                    }
                }
                else
                {
                    Debug.LogError(response.StatusCode + " >>> " + response.Error);
                }
            }).Catch(reject =>
            {
                Debug.LogError(reject.Message);
            }).Catch(e => Debug.LogError(e));
        }

        /// <summary>
        /// 绑定第三方平台
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="code">授权码</param>
        /// <param name="social">google/wechat</param>
        /// <param name="callback"></param>
        public void BindSocial(string appId, string userId, string code, string social, Action<UserDataReceive> callback)
        {
            // Unlike the social register, the app id comes from the caller. Failures on this call
            // pass through a single Catch.
            Bind_Social.DataSend req = new Bind_Social.DataSend();
            var queryBody = GetCommonQueryBody();
            queryBody.Add(req.app_id, appId);
            queryBody.Add(req.user_id, userId);
            queryBody.Add(req.bind_type, social);
            queryBody.Add(req.bind_code, code);
            RestClient.Request(GetRequestHelper_Get(CreditHttpApiPath.BIND_SNS, queryBody)).Then((response) =>
            {
                if (response.StatusCode == 200 && String.IsNullOrEmpty(response.Error))
                {
                    var rsp = JsonMapper.ToObject<UserDataReceive>(response.Text);
                    if (rsp != default(UserDataReceive) && callback != default(Action<UserDataReceive>))
                    {
                        callback.Invoke(rsp);
                    }
                }
                else
                {
                    Debug.LogError(response.StatusCode + " >>> " + response.Error);
                }
            }).Catch(reject =>
            {
                Debug.LogError(reject.Message);
            });
        }

        /// <summary>
        /// Uses the same key names as BindSocial but calls the check endpoint and has its own reply
        /// type. bind_type is whatever social value the caller passes, and the callback is
        /// optional.
        /// </summary>
        public void BindSocialCheck_Wechat(string appId, string userId, string code, string social, Action<Bind_Social_Check.DataReceive> callback = null)
        {
            Bind_Social.DataSend req = new Bind_Social.DataSend();
            var queryBody = GetCommonQueryBody();
            queryBody.Add(req.app_id, appId);
            queryBody.Add(req.user_id, userId);
            queryBody.Add(req.bind_type, social);
            queryBody.Add(req.bind_code, code);
            RestClient.Request(GetRequestHelper_Get(CreditHttpApiPath.BIND_SNS_CHECK, queryBody)).Then((response) =>
            {
                if (response.StatusCode == 200 && String.IsNullOrEmpty(response.Error))
                {
                    var rsp = JsonMapper.ToObject<Bind_Social_Check.DataReceive>(response.Text);
                    if (rsp != default(Bind_Social_Check.DataReceive) && callback != default(Action<Bind_Social_Check.DataReceive>))
                    {
                        callback.Invoke(rsp);
                    }
                }
                else
                {
                    Debug.LogError(response.StatusCode + " >>> " + response.Error);
                }
            }).Catch(reject =>
            {
                Debug.LogError(reject.Message);
            });
        }

        /// <summary>
        /// 获取可提现信息
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="callback"></param>
        public void GetWithdrawInfo(string userId, Action<Get_Withdraw_Info.DataReceive> callback)
        {
            // Sends only the user id besides the common fields.
            Get_Withdraw_Info.DataSend req = new Get_Withdraw_Info.DataSend();
            var queryBody = GetCommonQueryBody();
            queryBody.Add(req.user_id, userId);
            RestClient.Request(GetRequestHelper_Get(CreditHttpApiPath.GET_WITHDRAW_INFO, queryBody)).Then((response) =>
            {
                if (response.StatusCode == 200 && String.IsNullOrEmpty(response.Error))
                {
                    var rsp = JsonMapper.ToObject<Get_Withdraw_Info.DataReceive>(response.Text);
                    if (rsp != default(Get_Withdraw_Info.DataReceive) && callback != default(Action<Get_Withdraw_Info.DataReceive>))
                    {
                        callback.Invoke(rsp);
                    }
                }
                else
                {
                    Debug.LogError(response.StatusCode + " >>> " + response.Error);
                }
            }).Catch(reject =>
            {
                Debug.LogError(reject.Message);
            }).Catch(e => Debug.LogError(e));
        }

        /// <summary>
        /// 发起提现
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="missionId"></param>
        /// <param name="realName"></param>
        /// <param name="cardId"></param>
        /// <param name="callback"></param>
        public void WithdrawRequest(string userId, string missionId, string realName, string cardId, Action<Withdraw_Request.DataReceive> callback, string payRemark = "", string comment = "")
        {
            // payRemark and comment default to empty strings but are still added, so they are
            // signed as bare "key=" pairs.
            Withdraw_Request.DataSend req = new Withdraw_Request.DataSend();
            var queryBody = GetCommonQueryBody();
            queryBody.Add(req.user_id, userId);
            queryBody.Add(req.mission_id, missionId);
            queryBody.Add(req.real_name, realName);
            queryBody.Add(req.id_card, cardId);
            queryBody.Add(req.pay_remark, payRemark);
            queryBody.Add(req.comment, comment);
            queryBody.Add(req.channel, CustomExtensions.GetSDKChannel());
            // The name and the ID card go in the signed body, out of the URL that proxies and servers log.
            queryBody.Add(Common_Params.sign, GetSign(queryBody));
            // The POST builder does not sign, so the sign is added beforehand and last, which
            // keeps it out of its own hash. The pairs are then copied into a Hash and sent as the
            // JSON body.
            RestClient.Request(GetRequestHelper_Post(CreditHttpApiPath.REQUEST_WITHDRAW, new Hash(queryBody))).Then((response) =>
            {
                if (response.StatusCode == 200 && String.IsNullOrEmpty(response.Error))
                {
                    var rsp = JsonMapper.ToObject<Withdraw_Request.DataReceive>(response.Text);
                    if (rsp != default(Withdraw_Request.DataReceive) && callback != default(Action<Withdraw_Request.DataReceive>))
                    {
                        callback.Invoke(rsp);
                    }
                }
                else
                {
                    Debug.LogError(response.StatusCode + " >>> " + response.Error);
                }
            }).Catch(reject =>
            {
                Debug.LogError(reject.Message);
            }).Catch(e => Debug.LogError(e));
        }
    }
}
