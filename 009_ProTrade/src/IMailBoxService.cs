/*
 * Requests mailbox entries between two date strings, and the callback receives the list, an int
 * and a string.
 */
using System;
using System.Collections.ObjectModel;

namespace ProTrade
{
    public interface IMailBoxService
    {
        void MailBoxRequest(string startDate, string endDate, Action<ObservableCollection<MailBoxModel>, int, string> responseCallback);

    }
}
