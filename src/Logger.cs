using System;

namespace Zune.HD.Engine
{
    public static class Logger
    {
        public static void Write(string content)
        {
            // The content is appended to the format string, so a brace inside it makes
            // string.Format throw.
            System.Diagnostics.Debug.WriteLine(string.Format("{0}{1}{2} : " + content, "[", DateTime.Now, "]"));
        }
    }
}
