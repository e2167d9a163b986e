/*
 * Specializes a message-list row for sent messages, adding a Recipient text that RecipientHelper
 * builds from the model's recipients in the message center's sender label style.
 */
using NordaTia.Infrastructure.Helpers;
using NordaTia.Models.Message;
using static NordaTia.Resources.AppResources;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MessageCenter
{
    public class SentMessageItemViewModel : BaseMessageItemViewModel<SentMessageModel>
    {
        public FormattedString Recipient
        {
            get
            {
                return RecipientHelper.CreateString(Model.Recipients, Styles.MessageCenter.SenderLabelStyle);
            }
        }
    }
}
