/*
 * Types a message-list row to inbox messages and adds nothing beyond its generic base.
 */
using NordaTia.Models.Message;

namespace NordaTia.ViewModels.MessageCenter
{
    public class InboxMessageItemViewModel : BaseMessageItemViewModel<InboxMessageModel>
    {
    }
}
