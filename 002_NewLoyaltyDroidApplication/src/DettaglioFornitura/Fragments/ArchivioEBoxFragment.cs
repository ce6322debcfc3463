/*
 * Shows the e-box archive of a subscription supply. CreateInstance stores the money boxes and the
 * summary as JSON strings, plus the info-message flag, in the fragment arguments. OnViewCreated
 * reads them back, wires the views and creates ArchivioEBoxPresenter, whose Bind starts the flow.
 * The presenter answers through IEBoxView: SetCardInfo only stores the card values, and
 * OnViewReady builds the list from the money boxes. SetCardInfo must have run before the card row
 * is bound, because the card callback reads the stored balance.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioFornitura.Adapters;
using NewLoyalty.FornitureDetail;
using NewLoyalty.FornitureDetail.Presenter;
using NewLoyalty.Models.Alert;
using NewLoyalty.Subscription.Helper;
using NewLoyalty.Subscription.Rest;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// The e-box archive of a subscription supply: the balance against its cap, then the receipts'
    /// movements year by year.
    /// </summary>
    public class ArchivioEBoxFragment : BaseFragment, IEBoxView
    {
        /// <summary>
        /// Bundle keys for the arguments that CreateInstance sets and OnViewCreated reads.
        /// </summary>
        private const string KEY_MONEY_BOXES = "KEY_MONEY_BOXES";
        private const string KEY_SUMMARY = "KEY_SUMMARY";
        private const string KEY_INFO_MESSAGE = "KEY_INFO_MESSAGE";

        private ArchivioEBoxPresenter presenter;
        /// <summary>
        /// Deserialized from the arguments in OnViewCreated.
        /// </summary>
        private List<ResponseTopEbox.MoneyBox> moneyBoxes;
        private Summary summary;
        private TextView titleTv, descriptionTv;
        private Button infoBt;
        private RecyclerView eboxRv;
        /// <summary>
        /// Stored by SetCardInfo and read by the card callback whenever the card row is bound.
        /// </summary>
        private BalanceFormatted saldo;
        private string totale, update, cap, date;
        private bool visibilityFooter;

        /// <summary>
        /// The detail's e-box section is not needed: the archive's summary holds the balance.
        /// </summary>
        public static ArchivioEBoxFragment CreateInstance(SectionEbox sectionEbox, List<ResponseTopEbox.MoneyBox> moneyBoxes, Summary summary, bool isInfoMessageVisible)
        {
            // The lists and the summary travel as JSON strings placed in the Bundle. Because they
            // are kept in Arguments, they are there again when the fragment is recreated.
            var args = new Bundle();
            args.PutString(KEY_MONEY_BOXES, JsonConvert.SerializeObject(moneyBoxes));
            args.PutString(KEY_SUMMARY, JsonConvert.SerializeObject(summary));
            args.PutBoolean(KEY_INFO_MESSAGE, isInfoMessageVisible);
            return new ArchivioEBoxFragment { Arguments = args };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_archivio_ebox, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            moneyBoxes = JsonConvert.DeserializeObject<List<ResponseTopEbox.MoneyBox>>(Arguments.GetString(KEY_MONEY_BOXES));
            summary = JsonConvert.DeserializeObject<Summary>(Arguments.GetString(KEY_SUMMARY));
            titleTv = view.FindViewById<TextView>(Resource.Id.ebox_title_tv);
            descriptionTv = view.FindViewById<TextView>(Resource.Id.ebox_description_tv);
            eboxRv = view.FindViewById<RecyclerView>(Resource.Id.ebox_rv);
            // Lays the rows out as a vertical list.
            eboxRv.SetLayoutManager(new LinearLayoutManager(Context));
            infoBt = view.FindViewById<Button>(Resource.Id.ebox_info_btn);
            // These handlers read presenter only when tapped, so assigning it a few lines below is
            // enough.
            infoBt.Click += (sender, e) => presenter.OnOtherInfoButtonClick();
            view.FindViewById<ImageView>(Resource.Id.ebox_info_iv).Click += (sender, e) => presenter.TapInfo();
            // Back goes through BaseActivity.BackStackFragment; the cast needs the hosting
            // activity to be a BaseActivity.
            view.FindViewById<ImageView>(Resource.Id.ebox_back_iv).Click += (sender, e) => ((BaseActivity)Activity).BackStackFragment();

            // The info-message flag given to CreateInstance reaches the presenter here.
            presenter = new ArchivioEBoxPresenter(this, summary, Arguments.GetBoolean(KEY_INFO_MESSAGE));
            presenter.Bind();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Lets the presenter act on every resume.
            presenter.OnResume();
        }

        public void SetTitle(string title)
        {
            titleTv.Text = title;
        }

        public void SetDescription(string description)
        {
            descriptionTv.Text = description;
        }

        public void SetCardInfo(BalanceFormatted saldo, string totale, string update, string cap, string date, bool visibilityFooter)
        {
            // Nothing is redrawn here; the card picks these values up the next time it is bound.
            this.saldo = saldo;
            this.totale = totale;
            this.update = update;
            this.cap = cap;
            this.date = date;
            this.visibilityFooter = visibilityFooter;
        }

        /// <summary>
        /// The card takes a copy of the balance: its seek bar cuts the sign off the integer part.
        /// </summary>
        public void OnViewReady()
        {
            // The money boxes are ordered by SubscriptionHelper.OrderMoneyBoxList and then laid
            // out as rows by GetModelFromDictionary.
            var rows = SubscriptionHelper.GetModelFromDictionary(SubscriptionHelper.OrderMoneyBoxList(moneyBoxes));
            // The callback reads the fields when the card row binds, so it also refills the card
            // when it scrolls back into view.
            eboxRv.SetAdapter(new StoricoEBoxAdapter(rows, card => card.PopulateView(summary,
                new BalanceFormatted { integerPart = saldo.integerPart, decimalPart = saldo.decimalPart, textColor = saldo.textColor, isPositive = saldo.isPositive },
                totale, update, cap, date, visibilityFooter)));
        }

        public void ShowAlert(ConfermaModel confermaModel)
        {
            // The alert is a separate ConfermaActivity, given the model as JSON under its
            // KEY_CONFERMA_MODEL extra.
            var intent = new Android.Content.Intent(Activity, typeof(ConfermaActivity));
            intent.PutExtra(ConfermaActivity.KEY_CONFERMA_MODEL, JsonConvert.SerializeObject(confermaModel));
            StartActivity(intent);
        }

        public void SetButtonTitle(string title)
        {
            // Set as plain text.
            infoBt.Text = title;
        }

        /// <summary>
        /// Passes the argument named title to BaseActivity.OpenExternalLink; the hosting activity
        /// must be a BaseActivity.
        /// </summary>
        public void OpenExternalBrowser(string title)
        {
            ((BaseActivity)Activity).OpenExternalLink(title);
        }
    }
}
