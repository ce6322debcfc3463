/*
 * Deserialises the Question from the intent and draws its title, its question and the send button
 * label. The radio group is wired so that each change of vote reaches QuestionPresenter as the
 * text of the selected radio button. The presenter enables or disables sending through
 * EnableButton, and closes the page through ClosePage.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Questions;
using Question = NewLoyalty.Models.AppConfig.Question;

namespace NewLoyalty.Droid.Application.Commons.Activity
{
    /// <summary>
    /// The in-app survey of KEY_RATE_IT: the question, a vote from 1 to 5 and the button that sends
    /// it; the page closes once the vote is sent, or on the close icon without sending.
    /// </summary>
    [Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RateActivity : BaseActivity, InterfaceQuestion, View.IOnClickListener
    {
        public const string KEY_RATE_IT = "KEY_RATE_IT";

        protected override bool SecureActivity => false;

        private QuestionPresenter presenter;
        private Question question;
        private Button sendBt;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_rate);
            // A missing extra falls back to an empty Question, so the texts and the button label
            // stay empty instead of throwing.
            question = JsonConvert.DeserializeObject<Question>(Intent.GetStringExtra(KEY_RATE_IT) ?? "null") ?? new Question();
            presenter = new QuestionPresenter(this);
            FindViewById<TextView>(Resource.Id.rate_title_tv).TextFormatted = Tools.GetSpannedFromHtml(question.title);
            FindViewById<TextView>(Resource.Id.rate_question_tv).TextFormatted = Tools.GetSpannedFromHtml(question.question);
            sendBt = FindViewById<Button>(Resource.Id.rate_send_btn);
            sendBt.Text = question.button;
            sendBt.SetOnClickListener(this);
            FindViewById<ImageView>(Resource.Id.rate_close_iv).SetOnClickListener(this);
            // The vote sent is the label of the checked RadioButton, so the labels in the layout
            // are exactly what the presenter receives.
            FindViewById<RadioGroup>(Resource.Id.rate_vote_rg).CheckedChange += (sender, e) =>
                presenter.SetVoto(FindViewById<RadioButton>(e.CheckedId).Text);
        }

        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.rate_send_btn)
                presenter.TapButton(question);
            else
                ClosePage();
        }

        public void EnableButton(bool isEnable)
        {
            sendBt.Enabled = isEnable;
        }

        public void ClosePage()
        {
            RunOnUiThread(() =>
            {
                // Ok is returned on both paths, including the close icon, so the result code does
                // not show whether a vote was sent.
                SetResult(Result.Ok);
                Finish();
                OverridePendingTransition(Resource.Animation.slide_in_up, Resource.Animation.slide_out_down);
            });
        }
    }
}
