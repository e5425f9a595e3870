// Stands in for the WeChat sign-in SDK (WeShareMgr); not rebuilt: signs in at once with an open id made from the device id.
using System;
using UnityEngine;

namespace Ixberex
{
    public enum LoginType
    {
        Wechat,
    }

    public class WeShareMgr : TSingleton<WeShareMgr>
    {
        /// <summary>Raised with the open id when a login succeeds.</summary>
        public static event Action<string> OnLoginSuccess;

        public void Init()
        {
        }

        /// <summary>Prints "[WeChat] login" and raises OnLoginSuccess with "wx_" + device id on the next frame.</summary>
        public void Login(LoginType type)
        {
            Console.WriteLine("[WeChat] login");
            string openId = "wx_" + DeviceID.Get();
            EngineLoop.Post(() =>
            {
                if (OnLoginSuccess != null)
                {
                    OnLoginSuccess(openId);
                }
            });
        }
    }
}
