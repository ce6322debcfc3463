/*
 * Shows the account menu and hands each tap to AccountPresenter, which calls back into the
 * IAccount methods to open pages, web views, the biometric prompt or a confirmation. The presenter
 * is made in OnCreate, so it exists before the view is built and before OnResume. OnViewCreated
 * fills the title and list from the presenter, then calls OnViewReady. Confirmations take two
 * steps: ShowAlert keeps the two actions in fields and starts ConfermaActivity for a result, and
 * OnActivityResult later runs one of them.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Biometric;
using AndroidX.RecyclerView.Widget;
using Newtonsoft.Json;
using NewLoyalty.Account;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioFornitura.Adapters;
using NewLoyalty.Droid.Application.Supporto;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Home.Enums;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.WebViewFE;

namespace NewLoyalty.Droid.Application.Home.Fragments
{
    /// <summary>
    /// First page of the Account tab: the account menu AccountPresenter builds (contacts and
    /// consents, single profile, biometric sign-in when the device has a sensor, legal notes,
    /// log out), its rows routed through the presenter.
    /// </summary>
    public class AccountFragment : BaseFragment, IAccount, AccountListAdapter.IAccountListListener
    {
        AccountPresenter presenter;
        TextView titleTv;
        RecyclerView accountRv;

        /// <summary>
        /// Set by ShowAlert and read in OnActivityResult. They live only in this instance, so a
        /// fragment recreated in between holds none, and the answer runs nothing.
        /// </summary>
        private Action actionFirstButton;
        private Action actionSecondButton;

        public static AccountFragment CreateInstance()
        {
            return new AccountFragment { Arguments = new Bundle() };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Made here rather than in OnViewCreated, so it lasts across rebuilds of this
            // fragment's view.
            presenter = new AccountPresenter(this);
        }

        public override void OnResume()
        {
            base.OnResume();
            presenter.OnResume();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_account, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            titleTv = view.FindViewById<TextView>(Resource.Id.account_title_tv);
            accountRv = view.FindViewById<RecyclerView>(Resource.Id.account_rv);
            titleTv.Text = presenter.GetTitleSection();
            accountRv.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));
            // The list is read from the presenter once, when the view is built; the fragment
            // itself is the adapter's click listener.
            accountRv.SetAdapter(new AccountListAdapter(presenter.GetListAccount(), this));
            presenter.OnViewReady();
        }

        /// <summary>
        /// The answer of the confirmation ShowAlert opened: the first button runs the first action,
        /// the second button the second.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Other request codes belong to other callers, and a null data carries no answer to
            // read.
            if (requestCode != CONFERMA_REQUEST || data == null)
                return;
            // The first action needs both an OK result and the first-button extra. Otherwise the
            // second-button extra alone picks the second action, whatever the result code.
            if (resultCode == (int)Result.Ok && data.GetStringExtra(ConfermaActivity.KEY_FIRST_BUTTON) != null)
                actionFirstButton?.Invoke();
            else if (data.GetStringExtra(ConfermaActivity.KEY_SECOND_BUTTON) != null)
                actionSecondButton?.Invoke();
        }

        public void OnItemClick(ItemAccount item)
        {
            presenter.OnItemClick(item);
        }

        /// <summary>
        /// With no activity attached, the cast gives null and the call is skipped.
        /// </summary>
        public void Loader(bool isShow)
        {
            ((BaseActivity)Activity)?.Loader(isShow);
        }

        /// <summary>
        /// AccountPresenter builds no personal-data row, so nothing calls this.
        /// </summary>
        public void GoToDatiPersonali() { }

        public void GoToContattiEConsensi()
        {
            ((BaseActivity)Activity).PushFragmentInTab(ContattiEConsensiFragment.CreateInstance(), Tabs.ACCOUNT);
        }

        public void GoToProfiloUnico()
        {
            ((BaseActivity)Activity).PushFragmentInTab(ProfiloUnicoFragment.CreateInstance(), Tabs.ACCOUNT);
        }

        public void GoToNoteLegali(string urlLink, string titleSection, string hexColorHeader)
        {
            ((BaseActivity)Activity).OpenWebView(urlLink, titleSection, hexColorHeader);
        }

        /// <summary>
        /// AccountPresenter's list has no "Local Notification" row, so nothing calls this.
        /// </summary>
        public void GoToLocalNotification() { }

        /// <summary>
        /// Turns biometric sign-in on or off once the platform's prompt recognises the finger;
        /// locked out after too many unknown fingers, the prompt answers with the app's alert.
        /// </summary>
        public void GoToBiometricsSettings()
        {
            // Activity is read once, so both callbacks use the same activity even if the fragment
            // detaches meanwhile.
            var activity = Activity;
            LocalAuthentication.Prompt(activity, () =>
            {
                // The new state is the opposite of the stored one, read only after the prompt
                // succeeds.
                var active = !LocalAuthentication.IsActive(activity);
                LocalAuthentication.SetActive(activity, active);
                Toast.MakeText(activity, Constants.TITLE_ANDROID + (active ? " attivato" : " disattivato"), ToastLength.Short).Show();
            }, error =>
            {
                // Only a lockout brings an alert; every other error ends silently.
                if (error == BiometricPrompt.ErrorLockout)
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.TentativiErratiAccount());
            });
        }

        public bool CheckBiometrics()
        {
            return LocalAuthentication.IsAvailable(Activity);
        }

        public bool CheckIfNonCensito()
        {
            var userType = SessionManager.Instance.loginResponse?.userType;
            // The match ignores case because both sides are upper-cased. A missing login response
            // or user type counts as no match.
            return userType != null && userType.ToUpper() == "UserProspectPuroNonCensito".ToUpper();
        }

        public void OpenUrlInterno(string url, string title, string color, ConfigWebView config)
        {
            ((BaseActivity)Activity).OpenFEWebView(url, title, color, config);
        }

        public void ShowAlert(ConfermaModel model, Action actionFirstButton, Action actionSecondButton)
        {
            this.actionFirstButton = actionFirstButton;
            this.actionSecondButton = actionSecondButton;
            var intent = new Intent(Activity, typeof(ConfermaActivity));
            // The model travels to ConfermaActivity as a JSON string extra.
            intent.PutExtra(ConfermaActivity.KEY_CONFERMA_MODEL, JsonConvert.SerializeObject(model));
            StartActivityForResult(intent, CONFERMA_REQUEST);
            // The confirmation slides in from the bottom.
            Activity.OverridePendingTransition(Resource.Animation.slide_in_up, Resource.Animation.slide_out_up);
        }

        public void OpenChiamataVoip()
        {
            StartActivity(new Intent(Activity, typeof(VoipCallActivity)));
        }

        /// <summary>
        /// Unlike the other navigations, this one casts to HomeActivity, so this call needs the
        /// fragment to sit in HomeActivity.
        /// </summary>
        public void GoToSupport()
        {
            ((HomeActivity)Activity).GoToTab(Tabs.SUPPORTO);
        }
    }
}
