namespace Ixberex
{
    public static class RandomHelper
    {
        /// <summary>
        /// min inclusive, max exclusive (min when max &lt;= min).
        /// </summary>
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }

            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        /// Between min and max, both inclusive.
        /// </summary>
        public static float Range(float min, float max)
        {
            return UnityEngine.Random.Range(min, max);
        }
    }
}
