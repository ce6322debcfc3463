/*
 * Shows the account profile screen: a list of username email, username phone and a masked
 * password, plus a back button and an underlined link that starts profile deletion. A
 * ProfiloUnicoPresenter drives it; it supplies the title, the row data through
 * GetListProfiloUnico, and the confirmation and thank-you screens. Deletion runs as a round trip:
 * the link asks the presenter for a confirmation model, ConfermaActivity is started for a result,
 * and OnActivityResult calls EliminaProfilo only if the first button was chosen. The static
 * LOG_OUT flag lets other code request a logout that runs the next time this fragment resumes.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Newtonsoft.Json;
using NewLoyalty.Account.ProfiloUnico;
using NewLoyalty.Droid.Application.Adapters;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Models.Alert;
using System.Collections.Generic;

namespace NewLoyalty.Droid.Application.Home.Fragments
{
    public class ProfiloUnicoFragment : BaseFragment, IProfiloUnico, IProfiloUnicoListListener, View.IOnClickListener
    {
        /// <summary>
        /// Value expected in the KEY_FIRST_BUTTON extra returned by the confirmation screen;
        /// compared ignoring case.
        /// </summary>
        public const string ACTION_FIRST_BUTTON = "ACTION_FIRST_BUTTON";
        /// <summary>
        /// Static, so it can be set before this fragment resumes; it is read and cleared in
        /// OnResume, so the logout runs only once per setting.
        /// </summary>
        public static bool LOG_OUT;

        ProfiloUnicoPresenter presenter;
        TextView titleTv, eliminaTv;
        RecyclerView profiloRv;
        ProfiloUnicoListAdapter adapter;

        List<ItemDatiProfiloUnico> list;

        ImageView backButton;

        private System.Action actionFirstButton { get; set; }
        private System.Action actionSecondButton { get; set; }

        bool isFingerprintAvailable;


        public static ProfiloUnicoFragment CreateInstance()
        {
            Bundle args = new Bundle();

            ProfiloUnicoFragment fragment = new ProfiloUnicoFragment
            {
                Arguments = args
            };

            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            presenter = new ProfiloUnicoPresenter(this);
        }

        public override void OnResume()
        {
            base.OnResume();
            if (LOG_OUT)
            {
                presenter.Logout();
                LOG_OUT = false;
            }
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);


            if (requestCode == CONFERMA_REQUEST)
            {
                // Both OK and Canceled results are inspected, so the chosen button in the extras
                // decides, not the result code. If data is null the action is null and nothing
                // happens.
                if (resultCode == (int)Result.Canceled || resultCode == (int)Result.Ok)
                {
                    var action = data?.GetStringExtra("KEY_FIRST_BUTTON");

                    if (!string.IsNullOrEmpty(action) && action.ToUpper().Equals(ACTION_FIRST_BUTTON.ToUpper()))
                    {
                        presenter.EliminaProfilo();
                    }

                }
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_profilo_unico, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            titleTv = view.FindViewById<TextView>(NewLoyalty.Droid.Resource.Id.toolbar_title_tv);
            backButton = view.FindViewById<ImageView>(NewLoyalty.Droid.Resource.Id.back_button_iv);
            eliminaTv = view.FindViewById<TextView>(NewLoyalty.Droid.Resource.Id.elimina_tv);

            // Runs before the list and adapter below are created.
            presenter.OnViewReady();

            // A list already filled by GetListProfiloUnico is kept, so the rows survive the view
            // being created again.
            if(list == null)
            {
                list = new List<ItemDatiProfiloUnico>();
            }
            adapter = new ProfiloUnicoListAdapter(list);



            profiloRv = view.FindViewById<RecyclerView>(NewLoyalty.Droid.Resource.Id.profiloRv);
            LinearLayoutManager mLayoutManager = new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false);
            profiloRv.SetLayoutManager(mLayoutManager);
            profiloRv.SetAdapter(adapter);

            // Sets only the underline flag, replacing any other paint flags on the delete link.
            eliminaTv.PaintFlags = PaintFlags.UnderlineText;
            eliminaTv.SetOnClickListener(this);
            backButton.SetOnClickListener(this);

            eliminaTv.Enabled = true;
            backButton.Enabled = true;

            titleTv.Text = presenter.GetTitleSection();
        }

        public void OnClick(View v)
        {
            int id = v.Id;
            if (id == NewLoyalty.Droid.Resource.Id.back_button_iv)
            {
                ((BaseActivity)Activity).BackStackFragment();
            }
            else if (id == NewLoyalty.Droid.Resource.Id.elimina_tv)
            {
                // The presenter answers with ShowConfirmPage, whose result arrives in
                // OnActivityResult.
                presenter.ConfirmPage();
            }
        }

        public void Loader(bool isShow)
        {
            ((BaseActivity)Activity).Loader(isShow);
        }

        /// <summary>
        /// Rebuilds the three rows from scratch; the password is never shown, only eight asterisks,
        /// whatever its length.
        /// </summary>
        public void GetListProfiloUnico(string email, string phoneNumber)
        {
            list?.Clear();
            if (list == null)
            {
                list = new List<ItemDatiProfiloUnico>();
            }
            list.Add(new ItemDatiProfiloUnico("Username email", email, TipoRigaProfilo.ROW));
            list.Add(new ItemDatiProfiloUnico("Username cellulare", phoneNumber, TipoRigaProfilo.ROW));
            list.Add(new ItemDatiProfiloUnico("Password", "********", TipoRigaProfilo.ROW));

            // Builds a new adapter and layout manager each time rather than notifying the existing
            // adapter; profiloRv must already be bound.
            adapter = new ProfiloUnicoListAdapter(list);
            LinearLayoutManager mLayoutManager = new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false);
            profiloRv.SetLayoutManager(mLayoutManager);
            profiloRv.SetAdapter(adapter);
        }

        public void ShowConfirmPage(ConfermaModel model)
        {
            var intentConferma = new Intent(Activity as BaseActivity,
               typeof(Commons.Activity.Conferma.ConfermaActivity));
            // The confirmation model travels as JSON under KEY_CONFERMA_MODEL, with
            // KEY_ELIMINA_PROFILO set to "1".
            intentConferma.PutExtra("KEY_ELIMINA_PROFILO", "1");
            intentConferma.PutExtra("KEY_CONFERMA_MODEL", JsonConvert.SerializeObject(model));
            StartActivityForResult(intentConferma, CONFERMA_REQUEST);
            (Activity as BaseActivity)
                .OverridePendingTransition(Resource.Animation.slide_in_up, Resource.Animation.slide_out_up);
        }

        public void ShowThankYouPage(ThankYouModel model)
        {
            (Activity as BaseActivity).ShowThankYouActivity(model);
        }

        public void GoToChooseNewPassword(string contact, bool isPhoneUsername, string token)
        {
        }
    }
}
