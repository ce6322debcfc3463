/*
 * Runs the consent screen as the view side of a presenter pair. OnCreate builds
 * AccettaTerminiPresenter with the activity as its IAccettaTerminiView, takes the title and button
 * texts from it, then calls OnViewReady. The presenter answers through the interface region:
 * LoadCondizioniGenerali fills the list, EnableButton gates Continua, and the other methods move
 * to another step, mostly through GoToStatiLegacy. Each row's checkbox reports to that same
 * presenter instance. The confirmation page is opened for a result, and an Ok from it closes this
 * screen too.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Snodo;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Login;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.UID
{
    /// <summary>
    /// Legal clauses and consents of the registration (or the consents still owed after a log-in):
    /// each one ticked goes into the registration request through AccettaTerminiPresenter, which
    /// enables Continua once every required one is ticked and picks the next step.
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait)]
    public class UIDTerminiCondizioniActivity : BaseActivity, IAccettaTerminiView
    {
        /// <summary>
        /// Created in OnCreate and shared with the adapter and every row holder, so list taps and
        /// Continua reach the same instance.
        /// </summary>
        private AccettaTerminiPresenter presenter;
        private RecyclerView listRv;
        private Button ctaBt;

        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_termini_and_conditions);

            // Must come before the next lines, which read Title and ButtonContinua from the
            // presenter and wire the button to it.
            presenter = new AccettaTerminiPresenter(this);
            FindViewById<TextView>(Resource.Id.activity_termini_and_conditions_tv_title).Text = presenter.Title;
            listRv = FindViewById<RecyclerView>(Resource.Id.activity_termini_and_conditions_rv);
            listRv.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Vertical, false));
            ctaBt = FindViewById<Button>(Resource.Id.cta_btn);
            ctaBt.Text = presenter.ButtonContinua;
            // Continua only forwards the tap, and the presenter picks the next step; whether the
            // button can be tapped at all is set through EnableButton.
            ctaBt.Click += (sender, e) => presenter.OnContinuaClick();
            FindViewById<ImageView>(Resource.Id.back_btn).Click += (sender, e) => BackPage();
            Tools.LayoutIfIsTablet(ctaBt);

            // Once: the consent list is asked for (or built from the session) when the screen opens.
            presenter.OnViewReady();
        }

        protected override void OnResume()
        {
            base.OnResume();
            CheckFabPreLogin(GetType().FullName);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only the confirmation page opened by ShowConfirmPage comes back with
            // CONFERMA_REQUEST. When it ends with Ok, this screen closes too; a cancelled result
            // leaves the user on the consents.
            if (requestCode == CONFERMA_REQUEST && resultCode == Result.Ok)
            {
                BackPage();
            }
        }

        /// <summary>
        /// The system back key takes the same path as back_btn, so closing always uses the
        /// slide-out transition.
        /// </summary>
        public override void OnBackPressed()
        {
            BackPage();
        }

        #region IAccettaTerminiView

        public void LoadCondizioniGenerali(List<CondizioniGenerali> list)
        {
            // A fresh adapter is built for every list the presenter delivers. The rows bind the
            // list's own items, so each checkbox shows the consent's flagClient as it is at bind
            // time.
            listRv.SetAdapter(new CondizioniAdapter(list, presenter));
        }

        public void OpenRegistrazioneEmail()
        {
            // Leads to the same Email state as GoToEmail.
            GoToStatiLegacy(StatiLegacy.Email);
        }

        public void GoToStartCompleteProfileFLow(StatiLegacy statiLegacy)
        {
            var intent = new LoginActivityService().GetStartFlowCompleteProfileActivityIntent(this);
            // The legacy state travels as its enum name under the recovery flow's key, for the
            // profile-completion screen to read back.
            intent.PutExtra(RecuperaUsername.RecoveryFlowActivity.KEY_STATO_LEGACY, statiLegacy.ToString());
            StartActivity(intent);
            OverridePendingTransitionWithSlide();
        }

        public void EnableButton(bool isEnable)
        {
            ctaBt.Enabled = isEnable;
        }

        public void GoToCodiceFiscale()
        {
            GoToStatiLegacy(StatiLegacy.CodFisc);
        }

        public void GoToNumeroDiCellulare()
        {
            GoToStatiLegacy(StatiLegacy.PhoneNumber);
        }

        public void GoToNomeCognome()
        {
            GoToStatiLegacy(StatiLegacy.Nome);
        }

        public void GoToEmail()
        {
            GoToStatiLegacy(StatiLegacy.Email);
        }

        public void BackPage()
        {
            // Finish comes first so that the overridden transition applies to this screen closing.
            Finish();
            OverridePendingTransitionWithSlideOnClosing();
        }

        public void GoToMerge(string url)
        {
            GoToMergeUID(url);
        }

        public void GoToHome(TypeGoToLogin street)
        {
            GoToStatiLegacy(StatiLegacy.Home, true);
        }

        public void ShowConfirmPage(ConfermaModel model)
        {
            var intent = new Intent(this, typeof(ConfermaActivity));
            // Besides the fixed "1" flag, the model goes as JSON text, so the receiver has to
            // deserialize it back into a ConfermaModel.
            intent.PutExtra("KEY_CONFERMA_EXIT_REGISTRAZIONE", "1");
            intent.PutExtra(ConfermaActivity.KEY_CONFERMA_MODEL, JsonConvert.SerializeObject(model));
            // Started under CONFERMA_REQUEST so that OnActivityResult can tell this answer apart
            // from others.
            StartActivityForResult(intent, CONFERMA_REQUEST);
            OverridePendingTransition(Resource.Animation.activityOpenTranslate, Resource.Animation.key_activityNoTranslate);
        }

        public void ThankYouPage(ThankYouModel model)
        {
            ShowThankYouWhiteActivity(model);
        }

        public void GoToNewPassOrVerifyOtpThroughEmail()
        {
        }

        #endregion

        /// <summary>
        /// One consent a row: its box (title, with " *" when required), the preview of its text and
        /// "Leggi tutto", which shows the whole text.
        /// </summary>
        private class CondizioniAdapter : RecyclerView.Adapter
        {
            private readonly List<CondizioniGenerali> list;
            private readonly AccettaTerminiPresenter presenter;

            public CondizioniAdapter(List<CondizioniGenerali> list, AccettaTerminiPresenter presenter)
            {
                this.list = list;
                this.presenter = presenter;
            }

            /// <summary>
            /// A null list yields zero rows rather than failing.
            /// </summary>
            public override int ItemCount => list?.Count ?? 0;

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                // The row is inflated against the parent for its layout params but not attached,
                // because the RecyclerView adds it itself. The holder gets the presenter so it can
                // wire its listeners once.
                return new Holder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_condizioni_generali, parent, false), presenter);
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var item = list[position];
                var row = (Holder)holder;
                // Holders are recycled, so every field is reset here. Item is swapped so the
                // listeners set in the constructor act on this row's consent, and the preview text
                // plus a visible Leggi tutto undo any expansion left by a previous item.
                row.Item = item;
                row.CheckBox.Text = item.consent.GetTitle(true);
                row.CheckBox.Checked = item.consent.flagClient;
                row.Description.Text = item.consent.GetPreviewText();
                row.LeggiTutto.Text = item.labelLeggiTutto;
                row.LeggiTutto.Visibility = ViewStates.Visible;
            }

            private class Holder : RecyclerView.ViewHolder
            {
                /// <summary>
                /// Reassigned on each bind; the click handlers read it when they fire rather than
                /// capturing one consent.
                /// </summary>
                public CondizioniGenerali Item;
                public readonly CheckBox CheckBox;
                public readonly TextView Description, LeggiTutto;

                public Holder(View itemView, AccettaTerminiPresenter presenter) : base(itemView)
                {
                    CheckBox = itemView.FindViewById<CheckBox>(Resource.Id.row_condizioni_cb);
                    Description = itemView.FindViewById<TextView>(Resource.Id.row_condizioni_description_tv);
                    LeggiTutto = itemView.FindViewById<TextView>(Resource.Id.row_condizioni_leggi_tutto_tv);
                    // Checked is read after the click has toggled the box, so the presenter
                    // receives the new state: for example, true when an empty box is ticked.
                    CheckBox.Click += (sender, e) => presenter.OnClick(Item, CheckBox.Checked);
                    LeggiTutto.Click += (sender, e) =>
                    {
                        // The full HTML text replaces the preview until the row is bound again.
                        Description.TextFormatted = Tools.GetSpannedFromHtml(Item.consent.description);
                        LeggiTutto.Visibility = ViewStates.Gone;
                    };
                }
            }
        }
    }
}
