/*
 * Receives one string payload through InvokeAction; each implementer decides how to act on it.
 */
namespace ProTrade
{
    public interface HtmlListener
    {

        void InvokeAction(string data);


    }
}
