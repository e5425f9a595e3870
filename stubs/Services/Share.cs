// Stands in for the social share SDK (SocialMgr); not rebuilt: prints the share to stdout.
using System;

namespace Ixberex
{
    public class SocialMgr : TSingleton<SocialMgr>
    {
        public void ShareTextWithURL(string title, string desc, string url)
        {
            Console.WriteLine("[Share] " + title + " | " + desc + " | " + url);
        }
    }
}
