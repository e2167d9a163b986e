/*
 * Event arguments carrying one untyped downloaded result to OnDataDownloaded handlers.
 */
using System;

namespace NordaTia.Infrastructure.Sync
{
    public class DataDownloadEventArgs : EventArgs
    {
        public object Data { get; set; }
    }
}
