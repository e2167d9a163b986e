/*
 * Edits the user's emergency contact through three text inputs. PopulateDataAsync loads the stored
 * contact once, and the Model setter copies it into the inputs. Each edit reaches
 * ValidationHandler, which refreshes IsChanged by comparing the inputs with Model. Save sends the
 * input values as a new model and leaves the page on success, while Back asks before discarding
 * unsaved edits.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.Profile;
using NordaTia.Resources.Multilingual;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;
using Common.Services;
using NordaTia.Analytics;
using NordaTia.ViewModels.MyProfile;

namespace NordaTia.ViewModels.EmergencyContactInformation
{
    [AnalyticsPage("EmergencyContactInformation")]
    public class EmergencyContactInformationViewModel : BaseNavigationPageViewModel
    {
        private EmergencyContactInformationModel _model;
        /// <summary>
        /// Resolved from the container when the view model is constructed.
        /// </summary>
        private ProfileService ProfileService { get; } = IoC.Container.Resolve<ProfileService>();

        public EmergencyContactInformationModel Model
        {
            get => _model;
            // Assigning a model overwrites whatever the user has typed, so IsChanged stays false
            // until an input is edited again.
            set
            {
                _model = value;

                NameModel.Text = _model.ContactName;
                RelationshipModel.Text = _model.Relationship;
                PhoneModel.Text = _model.Phone;
            }
        }

        public bool IsChanged
        {
            get
            {
                // With nothing loaded yet there is nothing to compare, so the page counts as
                // unchanged.
                if (Model == null)
                {
                    return false;
                }

                return NameModel.Text != Model.ContactName ||
                           RelationshipModel.Text != Model.Relationship ||
                           PhoneModel.Text != Model.Phone;
            }
        }

        public RowTextInputModel NameModel { get; } = new RowTextInputModel
        {
            LabelText = Labels.Name,
            Placeholder = Labels.Name,
            MaxLength = 40,
        };

        public RowTextInputModel RelationshipModel { get; } = new RowTextInputModel
        {
            LabelText = Labels.Relationship,
            Placeholder = Labels.Relationship,
            MaxLength = 40,
        };

        public RowTextInputModel PhoneModel { get; } = new RowTextInputModel
        {
            LabelText = Labels.Phone,
            Placeholder = Labels.PhoneWithFormat,
            MaxLength = 30,
        };

        public EmergencyContactInformationViewModel()
        {
            PageTitle = Labels.EmergencyContactInfo;
            IsCancelOnBackButton = true;

            // Routing every input's validation here makes any edit re-evaluate IsChanged.
            NameModel.ValidationHandler = ValidationHandler;
            RelationshipModel.ValidationHandler = ValidationHandler;
            PhoneModel.ValidationHandler = ValidationHandler;
        }

        public override async Task Save(object arg)
        {
            IsLoading = true;

            // The saved record is built from the current input texts, not from Model, and runs on
            // a pool thread; Model keeps its old values afterwards.
            var serviceResult = await Task.Run(async () =>
                       await ProfileService.SaveEmergencyContactInformationAsync(new EmergencyContactInformationModel() { 
                ContactName = NameModel.Text,
                Relationship =  RelationshipModel.Text,
                Phone = PhoneModel.Text
            }).ConfigureAwait(false)).ConfigureAwait(false);

            IsLoading = false;

            if (serviceResult.Success)
            {
                AnalyticsService.TrackEvent(new SaveChangeEvent("EmergencyContactInformation"));

                // Leaves the confirmation text in MyProfileViewModel's static ToastMessage before
                // this page closes.
                MyProfileViewModel.ToastMessage = Labels.ChangesSaved;

                // Calls the base Back directly because Model still holds the old values, so the
                // override's IsChanged check would prompt about edits that were just saved.
                base.Back();
            }
            else
            {
                // On failure the page stays open with the edits intact, so the user can retry.
                await BaseApp.ShowError(serviceResult).ConfigureAwait(false);
            }
        }

        public override async void Back()
        {
            var result = true;

            // Only unsaved edits trigger the prompt. It runs on the main thread, and only a Yes
            // answer lets navigation go ahead.
            if (IsChanged)
            {
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    result = await (BaseApp.NavPage as Xamarin.Forms.Page).DisplayAlert(
                        Labels.UnsavedChangesTitle,
                        Labels.UnsavedChangesText,
                        CommonLabels.Yes,
                        CommonLabels.No).ConfigureAwait(false);
                }).ConfigureAwait(false);
            }

            if (result)
            {
                base.Back();
            }
        }

        protected override async Task PopulateDataAsync()
        {
            await base.PopulateDataAsync().ConfigureAwait(false);

            // Loading is skipped when a Model was already supplied, so a preset contact is not
            // replaced by the fetched one.
            if (Model is null)
            {
                var moreNamesResult = await ProfileService.GetEmergencyContactInformationAsync().ConfigureAwait(false);
                if (moreNamesResult.Success)
                {
                    Model = moreNamesResult.Data;
                }
                else
                {
                    await BaseApp.ShowError(moreNamesResult).ConfigureAwait(false);
                }
            }
        }

        private string ValidationHandler(string text)
        {
            OnPropertyChanged(nameof(IsChanged));

            // Always returns null; the method is used only for its IsChanged notification.
            return null;
        }
    }
}
