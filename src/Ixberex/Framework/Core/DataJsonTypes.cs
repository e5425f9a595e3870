using System.Globalization;
using LitJson;

namespace Ixberex
{
    /// <summary>
    /// Teaches LitJson the framework's value types: EInt and EFloat save as numbers, BigInteger as a
    /// decimal string (read back from a string or a number).
    /// </summary>
    public static class DataJsonTypes
    {
        private static bool m_Registered = false;

        public static void Register()
        {
            if (m_Registered)
            {
                return;
            }

            m_Registered = true;

            JsonMapper.RegisterExporter<EInt>((v, w) => w.Write((int)v));
            JsonMapper.RegisterImporter<int, EInt>(v => (EInt)v);
            JsonMapper.RegisterImporter<long, EInt>(v => (EInt)(int)v);
            JsonMapper.RegisterImporter<double, EInt>(v => (EInt)(int)v);

            JsonMapper.RegisterExporter<EFloat>((v, w) => w.Write((double)(float)v));
            JsonMapper.RegisterImporter<int, EFloat>(v => (EFloat)(float)v);
            JsonMapper.RegisterImporter<long, EFloat>(v => (EFloat)(float)v);
            JsonMapper.RegisterImporter<double, EFloat>(v => (EFloat)(float)v);

            JsonMapper.RegisterExporter<BigInteger>((v, w) => w.Write(v.ToString()));
            JsonMapper.RegisterImporter<string, BigInteger>(v => new BigInteger(v));
            JsonMapper.RegisterImporter<int, BigInteger>(v => new BigInteger(v));
            JsonMapper.RegisterImporter<long, BigInteger>(v => new BigInteger(v));
            JsonMapper.RegisterImporter<double, BigInteger>(v => new BigInteger(v.ToString("R", CultureInfo.InvariantCulture)));
        }
    }
}
