using System.Diagnostics;

namespace ProTrade
{
    /// <summary>
    /// App-wide debug log.
    /// </summary>
    public class Log
    {
        public static void print(object message)
        {
            Debug.WriteLine(message);
        }

        public static void Println(object message, object tag = null)
        {
            Debug.WriteLine(tag == null ? message : tag + ": " + message);
        }
    }
}
