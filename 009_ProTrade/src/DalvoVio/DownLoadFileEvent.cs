/*
 * Event arguments that carry one flag, set at construction, telling whether a file was saved.
 */
using System;
namespace DalvoVio
{
    public class DownLoadFileEvent : EventArgs
    {
        public bool FileSaved;
        public DownLoadFileEvent(bool fileSaved){
            this.FileSaved = fileSaved;
        }
    }
}
