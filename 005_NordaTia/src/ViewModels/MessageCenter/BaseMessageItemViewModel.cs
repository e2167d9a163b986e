/*
 * Backs one swipeable row of the message list. It wraps a message model and formats its send date
 * and time with the current culture's short patterns. It builds the row's single archive swipe
 * action from a command that the list hands in. On tap it closes any open swipe menu, logs an open
 * event and pushes the details page for the message.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Common.Extensions;
using Common.Services;
using Common.UI.CustomControls;
using NordaTia.Analytics;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Message;
using NordaTia.Pages.MessageDetails;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MessageDetails;
using NordaTia.ViewModels.Shared;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MessageCenter
{
    public abstract class BaseMessageItemViewModel<TMessageModel> : SwipeCellViewModel where TMessageModel : BaseMessageModel
    {
        public TMessageModel Model { get; set; }

        public string SentDate
        {
            get { return Model?.SendDateTime.ToString("d"); }
        }

        public string SentTime
        {
            get { return Model?.SendDateTime.ToString("t"); }
        }

        /// <summary>
        /// Write-only: setting it replaces RightActions with one archive action whose parameter is
        /// the Model at that moment, so Model must be assigned first.
        /// </summary>
        public ICommand ArchiveMessageCommand
        {
            set
            {
                RightActions = new List<ContextActionViewModel>
                {
                    new ContextActionViewModel
                    {
                        Color = Colors.AppColors.MainOrange,
                        Text = Labels.Archive,
                        Command = value,
                        CommandParameter = Model
                    }
                };
            }
        }

        protected override async void TapCommandHandler()
        {
            SwipeableCell.HideOpenedSlideMenu();

            AnalyticsService.Instance.TrackEvent(new OpenEvent(typeof(MessageDetailsViewModel).GetPageName(), Model.Id));

            // The second argument tells the details page whether the message came from the inbox.
            await Nav.Instance.Push(() => new MessageDetailsPage(Model.Id, Model is InboxMessageModel)).ConfigureAwait(false);
        }
    }
}
