/*
 * Wires the home screen's buttons and toggles its read marks. SetupLayout attaches a click action
 * to each button. Most actions first mark the matching reading as read through ReadingsManager or
 * DataManager. They then open its screen with the current reading's index or text as an extra.
 * UpdateReadings must run before any click or UpdateLayout, since both dereference the readings
 * field. UpdateLayout then shows or hides each reading row and its read mark from that data.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using AddictionFree.Helpers;
using AddictionFree.Model;
using AddictionFree.Resources;

namespace AddictionFree.Droid.Code.Helpers
{
    public class HomeButtonsHandler
    {
        private readonly AppLanguage language;
        private readonly HomeActivity activity;
        private readonly DataManager dataManager;
        /// <summary>
        /// Set only by UpdateReadings; the click lambdas read it at click time, so they always use
        /// the latest readings.
        /// </summary>
        private Readings readings;

        public HomeButtonsHandler(AppLanguage language, HomeActivity activity, DataManager dataManager)
        {
            this.language = language;
            this.activity = activity;
            this.dataManager = dataManager;
        }

        public AppLanguage GetLanguage()
        {
            return language;
        }

        /// <summary>
        /// Call once per layout: each Setup adds another Click handler, so repeated calls would run
        /// each action more than once.
        /// </summary>
        public void SetupLayout(DataManager dataManager)
        {
            Setup(Resource.Id.readyButton, HomeResources.CheckinButton, () =>
                activity.StartActivityForResult(new Intent(activity, typeof(CheckinActivity)), HomeActivity.CheckinActivityRequestCode));
            Setup(Resource.Id.pfactButton, HomeResources.PFactButton, () =>
            {
                // The read flag is saved before the screen opens, so the mark is already set when
                // home refreshes.
                ReadingsManager.SetPFactRead(dataManager);
                Open<PFactActivity>(i => i.PutExtra(Constants.ParameterNames.ReadingIndex, readings.PFact.Index));
            });
            Setup(Resource.Id.progressMessageButton, HomeResources.ProgressMessageButton, () =>
            {
                ReadingsManager.SetProgressMessageRead(dataManager);
                Open<ProgressMessageActivity>(i => i.PutExtra(Constants.ParameterNames.ReadingIndex, readings.ProgressMessage.Index));
            });
            Setup(Resource.Id.quoteButton, HomeResources.QuoteButton, () =>
            {
                ReadingsManager.SetQuoteRead(dataManager);
                Open<QuoteActivity>(i => i.PutExtra(Constants.ParameterNames.Quote, readings.Quote.Quote));
            });
            Setup(Resource.Id.exerciseButton, HomeResources.ExerciseButton, () =>
            {
                ReadingsManager.SetExerciseRead(dataManager);
                Open<ExerciseActivity>(i => i.PutExtra(Constants.ParameterNames.Exercise, readings.Exercise.Exercise));
            });
            Setup(Resource.Id.chooseLifeButton, HomeResources.ChooseLifeButton, () =>
            {
                ReadingsManager.SetChooseLifeRead(dataManager);
                Open<ChooseLifeActivity>(i => i.PutExtra(Constants.ParameterNames.ChooseLifeIndex, readings.ChooseLife.Index));
            });
            Setup(Resource.Id.communityButton, HomeResources.CommunityButton, () =>
            {
                bool shouldRefresh;
                // IsRead is queried before SetReadDate, so shouldRefresh reflects the state before
                // this visit.
                CommunityHelper.IsRead(dataManager, out shouldRefresh);
                CommunityHelper.SetReadDate(dataManager);
                Open<CommunityActivity>(i => i.PutExtra(Constants.ParameterNames.ShouldRefresh, shouldRefresh));
            });
            Setup(Resource.Id.temptedButton, HomeResources.TemptedButton, () => Open<TemptedActivity>());
            Setup(Resource.Id.flyAwayButton, HomeResources.FlyAwayButton, () => Open<FlyAwayActivity>());
            Setup(Resource.Id.challengeButton, HomeResources.ChallengeButton, () =>
            {
                // Stores the challenge read flag before opening the challenge screen.
                dataManager.PutBoolean(Constants.DataKeyNames.Challenges.IsRead, true);
                Open<ChallengeActivity>();
            });
        }

        public void UpdateReadings(Readings readings)
        {
            this.readings = readings;
            // Also published through GlobalContext for code outside this handler.
            GlobalContext.SetReadings(readings);
        }

        public void UpdateLayout()
        {
            ShowReading(Resource.Id.pfactLayout, Resource.Id.pfactReadMark, readings.PFact);
            ShowReading(Resource.Id.progressMessageLayout, Resource.Id.progressMessageReadMark, readings.ProgressMessage);
            ShowReading(Resource.Id.quoteLayout, Resource.Id.quoteReadMark, readings.Quote);
            ShowReading(Resource.Id.exerciseLayout, Resource.Id.exerciseReadMark, readings.Exercise);
            ShowReading(Resource.Id.chooseLifeLayout, Resource.Id.chooseLifeReadMark, readings.ChooseLife);

            bool shouldRefresh;
            Show(Resource.Id.communityReadMark, CommunityHelper.IsRead(dataManager, out shouldRefresh));
            Show(Resource.Id.challengeDot, ChallengeCelebrationActivity.IsHomeDotVisible(dataManager));
        }

        private void Setup(int buttonId, string text, Action click)
        {
            var button = activity.FindViewById<Button>(buttonId);
            button.Text = text;
            // Wrapping the Action lets each button take a parameterless lambda.
            button.Click += (o, e) => click();
        }

        private void Open<T>(Action<Intent> putExtras = null)
        {
            var intent = new Intent(activity, typeof(T));
            // putExtras is optional; passing null leaves the intent without extras.
            putExtras?.Invoke(intent);
            activity.StartActivity(intent);
        }

        private void ShowReading(int layoutId, int readMarkId, ReadingBase reading)
        {
            Show(layoutId, reading.IsVisible);
            Show(readMarkId, reading.IsRead);
        }

        private void Show(int viewId, bool isVisible)
        {
            // Gone rather than Invisible, so hidden rows take no space in the layout.
            activity.FindViewById(viewId).Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
