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
        public static event Action<string> OnLoginSuccess;

        public void Init()
        {
        }

        // Raises OnLoginSuccess with "wx_" + device id on the next frame.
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
