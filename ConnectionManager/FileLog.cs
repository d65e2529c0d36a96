/*
 * Static logging entry points. FormatTime prints hour:minute:second.millisecond unpadded with a
 * trailing space, so 09:05:03.042 becomes "9:5:3.42 ".
 */
using System;

namespace ConnectionManager
{
    class FileLog
    {
        public static void ToFile(string file)
        {}

        internal static void WriteLine(string log)
        {}

        private static string FormatTime(DateTime dateTime)
        {
            return String.Format("{0}:{1}:{2}.{3} ", dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond);
        }
    }
}
