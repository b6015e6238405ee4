/*
 * Receives log text plus connection-open and error notifications, none of which return data.
 */
namespace ProTrade
{
    public interface IPrintLog
    {
        void printLog(string logs);

        void ConnectionOpen();

        void OnError();
    }
}
