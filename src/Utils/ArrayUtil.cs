using System.Collections.Generic;

namespace Velterel.Utils
{
    public static class ArrayUtil
    {
        public static bool Contains<T>(IList<T> items, T value)
        {
            return items.IndexOf(value) >= 0;
        }
    }
}
