using System;

namespace Zune.HD.Engine
{
    public static class Logger
    {
        public static void Write(string content)
        {
            // The content is passed as an argument, so a brace inside it is written as it is.
            System.Diagnostics.Debug.WriteLine(string.Format("[{0}] : {1}", DateTime.Now, content));
        }
    }
}
