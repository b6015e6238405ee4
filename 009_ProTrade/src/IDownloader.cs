/*
 * Starts downloading a url into a folder, and the OnFileDownloaded event reports finished
 * downloads.
 */
using System;

namespace ProTrade
{
    public interface IDownloader
    {
        void DownloadFile(string url,string folder);

        event EventHandler<DownLoadFileEvent> OnFileDownloaded;
    }
}
