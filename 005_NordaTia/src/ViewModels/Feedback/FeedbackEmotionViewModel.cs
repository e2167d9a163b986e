/*
 * Holds one feedback metric as three emotion buttons (sad, neutral, happy) that share a single
 * toggled choice. The constructor reads the model's metric to pick a title, restore the stored
 * choice and set Id and OrderId. Every later tap goes through EmotionSelected. It writes the
 * choice back into the same FeedbackModel instance, forwards that model to CheckChangedCommand
 * when one is set, and swaps the three images so that at most one shows its active file.
 */
using NordaTia.Models.MyShiftsWorked;
using Xamarin.Forms;
using System.Windows.Input;
using Common.ViewModels;
using Common.Infrastructure;
using NordaTia.Resources.Multilingual;

namespace NordaTia.ViewModels.Feedback
{
    public class FeedbackEmotionViewModel : BaseViewModel
    {
        private ICommand _sadCommand;
        private ICommand _neutralCommand;
        private ICommand _happyCommand;
        private string _title;
        /// <summary>
        /// Images start in their normal state; EmotionSelected reassigns all three whenever the
        /// choice lands on one of its four handled values.
        /// </summary>
        private ImageSource _sadImageSource = ImageSource.FromFile("emotions_sad_normal");
        private ImageSource _neutralImageSource = ImageSource.FromFile("emotions_neutral_normal");
        private ImageSource _happyImageSource = ImageSource.FromFile("emotions_happy_normal");
        private int _orderId;
        private int _id;
        /// <summary>
        /// Shared with the caller: EmotionSelected writes MetricValue directly into this instance,
        /// so the caller's reference sees each new choice.
        /// </summary>
        private FeedbackModel _feedbackModel;

        public FeedbackEmotionViewModel(FeedbackModel feedbackModel)
        {
            _feedbackModel = feedbackModel;
            PopulateData(_feedbackModel);
        }

        public bool IsCanUpdate { get; set; }

        public int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public int OrderId
        {
            get => _orderId;
            set => SetProperty(ref _orderId, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public ImageSource SadImageSource
        {
            get => _sadImageSource;
            set => SetProperty(ref _sadImageSource, value);
        }

        public ImageSource NeutralImageSource
        {
            get => _neutralImageSource;
            set => SetProperty(ref _neutralImageSource, value);
        }

        public ImageSource HappyImageSource
        {
            get => _happyImageSource;
            set => SetProperty(ref _happyImageSource, value);
        }

        /// <summary>
        /// Changed only by EmotionSelected in this class; the public setter lets outside code move
        /// it without touching the images or the model.
        /// </summary>
        public EmotionType CurrentEmotion { get; set; }

        public ICommand SadCommand => _sadCommand ?? (_sadCommand = new ThreadSafeCommand(() =>
        {
            EmotionSelected(EmotionType.Sad);
        }));

        public ICommand NeutralCommand => _neutralCommand ?? (_neutralCommand = new ThreadSafeCommand(() =>
        {
            EmotionSelected(EmotionType.Neutral);
        }));

        public ICommand HappyCommand => _happyCommand ?? (_happyCommand = new ThreadSafeCommand(() =>
        {
            EmotionSelected(EmotionType.Happy);
        }));

        /// <summary>
        /// Assigned from outside after construction, so the EmotionSelected call made from the
        /// constructor finds it null and notifies nobody.
        /// </summary>
        public ICommand CheckChangedCommand { get; set; }

        private void PopulateData(FeedbackModel feedbackModel)
        {
            // Metric ids other than 1, 2 or 3 leave Title unset.
            switch (feedbackModel.MetricId)
            {
                case 1L:
                    Title = Labels.LikedMyShedule;
                    break;
                case 2L:
                    Title = Labels.TeamPerformedWell;
                    break;
                case 3L:
                    Title = Labels.PerformedWell;
                    break;
            }

            // Restores the saved choice, with a missing MetricValue cast from 0. This goes through
            // the toggle while CurrentEmotion still holds EmotionType's default, so a stored value
            // equal to that default becomes None. The result is also written back into the model.
            EmotionSelected((EmotionType)(feedbackModel.MetricValue.HasValue ? feedbackModel.MetricValue.Value : 0));
            Id = (int)feedbackModel.MetricId.Value;
            // A missing order becomes -1.
            OrderId = feedbackModel.MetricOrder.HasValue ? (int)feedbackModel.MetricOrder.Value : -1;
        }

        private void EmotionSelected(EmotionType emotionType)
        {
            // Tapping the active emotion clears it. For example, current Sad plus a Sad tap gives
            // None, while current Sad plus a Happy tap gives Happy.
            CurrentEmotion = CurrentEmotion == emotionType ? EmotionType.None : emotionType;
            // The model stores the enum's integer value, the same form PopulateData casts back.
            _feedbackModel.MetricValue = (int)CurrentEmotion;
            CheckChangedCommand?.Execute(_feedbackModel);


            // One image gets its active file, or none for EmotionType.None; a value outside these
            // four cases leaves the images as they were.
            switch (CurrentEmotion)
            {
                case EmotionType.None:
                    SadImageSource = ImageSource.FromFile("emotions_sad_normal");
                    NeutralImageSource = ImageSource.FromFile("emotions_neutral_normal");
                    HappyImageSource = ImageSource.FromFile("emotions_happy_normal");
                    break;
                case EmotionType.Sad:
                    SadImageSource = ImageSource.FromFile("emotions_sad_active");
                    NeutralImageSource = ImageSource.FromFile("emotions_neutral_normal");
                    HappyImageSource = ImageSource.FromFile("emotions_happy_normal");
                    break;
                case EmotionType.Neutral:
                    SadImageSource = ImageSource.FromFile("emotions_sad_normal");
                    NeutralImageSource = ImageSource.FromFile("emotions_neutral_active");
                    HappyImageSource = ImageSource.FromFile("emotions_happy_normal");
                    break;
                case EmotionType.Happy:
                    SadImageSource = ImageSource.FromFile("emotions_sad_normal");
                    NeutralImageSource = ImageSource.FromFile("emotions_neutral_normal");
                    HappyImageSource = ImageSource.FromFile("emotions_happy_active");
                    break;
            }
        }
    }
}
