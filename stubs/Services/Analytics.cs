// Stands in for the analytics SDK (DataAnalysisMgr); not rebuilt: writes each event to stderr.
using System;

namespace Ixberex
{
    public class DataAnalysisMgr : TSingleton<DataAnalysisMgr>
    {
        public void CustomEvent(string name, string value)
        {
            Console.Error.WriteLine("[Analytics] " + name + " " + value);
        }
    }
}
