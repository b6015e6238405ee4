/*
 * Plain data holder for one inbox entry: the message text plus date and time strings already
 * formatted for display.
 */
namespace DalvoVio
{
    public class MailBoxModel
    {
        public string Message { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
    }
}
