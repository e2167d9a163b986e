/*
 * Holds one message's display name, time and text as plain properties; only IsRead raises change
 * notifications, so bindings track the read state alone.
 */
using Common.ViewModels;

namespace NordaTia.ViewModels.MessageDetails
{
    public class MessageItemViewModel : BaseViewModel
    {
        private bool _isRead;

        public string Name { get; set; }
        public string Time { get; set; }
        public string Message { get; set; }

        public bool IsRead
        {
            get { return _isRead; }
            set { SetProperty(ref _isRead, value); }
        }
    }
}
