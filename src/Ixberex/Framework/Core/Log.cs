/*
 * Level-tagged logging to standard error. Each message is prefixed [I], [W] or [E], and it goes
 * through string.Format only when arguments are given.
 */
using System;

namespace Ixberex
{
    public static class Log
    {
        public static void i(object msg, params object[] args)
        {
            Write("[I] ", msg, args);
        }

        public static void w(object msg, params object[] args)
        {
            Write("[W] ", msg, args);
        }

        public static void e(object msg, params object[] args)
        {
            Write("[E] ", msg, args);
        }

        static void Write(string prefix, object msg, object[] args)
        {
            string text = msg == null ? "null" : msg.ToString();
            if (args != null && args.Length > 0)
            {
                try
                {
                    text = string.Format(text, args);
                }
                catch (FormatException)
                {
                    // A bad format string falls back to appending the arguments: Log.w("a {1}", 5)
                    // prints "[W] a {1} 5".
                    text = text + " " + string.Join(" ", args);
                }
            }

            Console.Error.WriteLine(prefix + text);
        }
    }
}
