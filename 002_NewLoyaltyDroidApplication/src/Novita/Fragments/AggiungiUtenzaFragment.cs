/*
 * Fragment with a small form where the user types a number and sends it to the presenter. In
 * OnViewCreated it builds the presenter with itself as the view, then fills the title, subtitle,
 * input hint and button label from the presenter, and calls OnViewReady last. Taps on the back
 * icon pop the fragment stack through the host activity. Taps on the button pass the typed text to
 * the presenter. The remaining interface callbacks forward loader, thank-you and web-view
 * navigation to the host BaseActivity or to HomeHelperDroid.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

using static NewLoyalty.Dispositive.Autolettura.AutoletturaInserisciUtente;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Droid.Application.Utility.Dispositive;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Utils;
using Google.Android.Material.TextField;

namespace NewLoyalty.Droid.Application.Novita.Fragments
{
    public class AggiungiUtenzaFragment : BaseFragment, IAutoletturaInserisciUtente, View.IOnClickListener
    {
        /// <summary>
        /// Stays null until OnViewCreated, so every presenter-driven member here needs the view to
        /// exist first.
        /// </summary>
        PresenterAutoletturaInserisciUtente presenter;
        ImageView backIv;
        TextView titleTv;
        TextView subTitleTv;
        TextInputLayout userCodeTil;
        Button ctaBt;

        /// <summary>
        /// The bundle is empty; the fragment takes no launch parameters.
        /// </summary>
        public static AggiungiUtenzaFragment CreateInstance()
        {
            var args = new Bundle();
            return new AggiungiUtenzaFragment { Arguments = args };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_autolettura_inserisci_utenza, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The presenter is created before any click listener is registered, so OnClick can
            // never reach a null presenter.
            presenter = new PresenterAutoletturaInserisciUtente(this);
            backIv = view.FindViewById<ImageView>(Resource.Id.back_iv);
            backIv.SetOnClickListener(this);
            titleTv = view.FindViewById<TextView>(Resource.Id.title_tv);
            titleTv.Text = presenter.GetTitle;
            subTitleTv = view.FindViewById<TextView>(Resource.Id.sub_title_tv);
            subTitleTv.Text = presenter.GetDesc;
            userCodeTil = view.FindViewById<TextInputLayout>(Resource.Id.userCode_Til);
            userCodeTil.Hint = presenter.GetNumeroUtente;


            ctaBt = view.FindViewById<Button>(Resource.Id.cta_bt);
            ctaBt.Text = presenter.GetButtonName;
            ctaBt.SetOnClickListener(this);

            Tools.LayoutIfIsTablet(ctaBt);

            // Runs only after every label and listener is in place, so whatever the presenter
            // starts sees a fully bound screen.
            presenter.OnViewReady();
        }

        public void OnClick(View v)
        {
            // Views other than the back icon and the button fall through and are ignored.
            switch (v.Id)
            {
                case Resource.Id.back_iv:
                    ((BaseActivity)this.Activity).BackStackFragment();
                    break;
                case Resource.Id.cta_bt:
                    // The raw typed text, possibly empty, goes straight to the presenter; no
                    // trimming or checking happens here.
                    presenter.InserisciUserNumber(userCodeTil.EditText.Text);
                    break;
            }
        }

        public void ShowThankYouPage(ThankYouModel model)
        {
            ((BaseActivity)this.Activity).ShowThankYouActivity(model);
        }

        public void Loader(bool isShow)
        {
            ((BaseActivity)this.Activity).Loader(isShow);
        }

        public void GoToDispoAutoletturaContoTerzi(SalesForceContainer container)
        {
            HomeHelperDroid.OpenSalesForceWebView(this.Activity, container);
        }
    }
}
