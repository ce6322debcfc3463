/*
 * Lists FAQs in a RecyclerView and opens a chosen one in FaqDetailFragment. FaqPresenter is built
 * in OnCreate with this fragment as its IFaq view. It supplies the title, is told when the view is
 * ready, and receives item clicks that arrive from the adapter through OnItemClick. GoToFaqDetail
 * picks the container and transition from login state, user type and the static FROM_VANTAGGI
 * flag. OnDestroyView moves a shared-preferences flag from "CREDENZIALI_ERRATE" to "BUTTON_BACK",
 * and FaqDetailFragment later reads and clears it.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Supporto.Adapters;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Supporto;
using NewLoyalty.Supporto.Faq;
using AndroidX.Fragment.App;
using NewLoyalty.Home.Enums;
using NewLoyalty.Rest;
using NewLoyalty.Managers;
using Android.Content;

namespace NewLoyalty.Droid.Application.Supporto.Fragments
{

    public class FaqFragment : BaseFragment, IFaq, FaqListAdapter.IFaqListListener, View.IOnClickListener
    {
        private ImageView backIv;
        private TextView titleTv;
        /// <summary>
        /// Items shown by the adapter; it is set from outside, and OnViewCreated replaces null with
        /// an empty list.
        /// </summary>
        public  List<FAQ> list { get; set; }
        public static List<FAQ> list2 { get; set; }
        private RecyclerView faqRv;
        private FaqListAdapter adapter;
        /// <summary>
        /// Static, so it is shared by every instance and outlives them; nothing in this class
        /// resets it, and both OnCreate and GoToFaqDetail read it.
        /// </summary>
        public static bool FROM_VANTAGGI = false;
        /// <summary>
        /// Only read in the logged-in prospect branch with FROM_VANTAGGI set, where it picks a
        /// slide-from-bottom enter animation.
        /// </summary>
        public bool goToFaqBiometric = false;

        private FaqPresenter presenter;
        public static FaqFragment CreateInstance()
        {
            var args = new Bundle();

            var fragment = new FaqFragment
            {
                Arguments = args
            };

            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The presenter has to exist before OnViewCreated calls GetTitle and OnViewReady.
            this.presenter = new FaqPresenter(this);
            // Opens the seventh entry (index 6) right away, before any view exists, so list must
            // already hold at least seven items.
            if (FROM_VANTAGGI) GoToFaqDetail(list[6]);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_faq, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            backIv = view.FindViewById<ImageView>(Resource.Id.backIv);
            backIv.SetOnClickListener(this);

            titleTv = view.FindViewById<TextView>(Resource.Id.titleTv);
            this.titleTv.Text = presenter.GetTitle();

            faqRv = view.FindViewById<RecyclerView>(Resource.Id.faqRv);
            adapter = new FaqListAdapter(list, this);
            LinearLayoutManager layoutManager = new LinearLayoutManager(this.Activity, LinearLayoutManager.Vertical, false);
            faqRv.SetLayoutManager(layoutManager);
            faqRv.SetAdapter(adapter);
            // A null list becomes an empty one, and the adapter is rebuilt on it and reattached.
            if (list == null) { list = new List<FAQ>(); }
            adapter = new FaqListAdapter(list, this);
            faqRv.SetAdapter(adapter);
            adapter.NotifyDataSetChanged();

            // Called last, so the title, RecyclerView and adapter are already in place when the
            // presenter reacts.
            this.presenter.OnViewReady();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            ISharedPreferences pref = Activity.BaseContext.GetSharedPreferences("identifierCredErrate", FileCreationMode.Private);
            // Only "CREDENZIALI_ERRATE" is turned into "BUTTON_BACK"; any other value or a missing
            // entry leaves the preferences and the static flag untouched.
            if (pref.GetString("identifierCredErrate", null) == "CREDENZIALI_ERRATE")
            {

                var ed = pref.Edit();
                ed.PutString("identifierCredErrate", "BUTTON_BACK");
                ed.Commit();
                // Static flag on SupportoFragment that is set together with the preference.
                SupportoFragment.BACK_FROM_VANTAGGI = true;

            }

        }

        public void OnClick(View v)
        {
            if (v.Id == backIv.Id)
            {
                ((BaseActivity)this.Activity).BackStackFragment();
            }
        }


        /// <summary>
        /// There are three targets. A logged-out user gets the registration placeholder. A
        /// logged-in prospect gets the registration placeholder when FROM_VANTAGGI is set, and
        /// otherwise the SUPPORTO tab. Any other logged-in user gets content_frame. The transaction
        /// paths add to the back stack, so back returns to this list.
        /// </summary>
        public void GoToFaqDetail(FAQ faq)
        {
            // Runs on every navigation, before the login check.
            BackgroundRequest.Instance.ResetServiceForSolrivex();

            if (!SessionManager.Instance.IsUserLoggedIn())
            {
                var fragment2 = FaqDetailFragment.CreateInstance(faq);
                FragmentTransaction t = this.Activity.SupportFragmentManager.BeginTransaction();
                // The four animations are enter, exit, pop-enter and pop-exit, so back slides the
                // list in from the left.
                t.SetCustomAnimations(Resource.Animation.slide_in_right, Resource.Animation.slide_out_left, Resource.Animation.slide_in_left, Resource.Animation.slide_out_right);
                t.Replace(Resource.Id.registrationfragment_placeholder, fragment2);
                t.AddToBackStack(null);
                t.Commit();
            }
            else
            {
                // Both sides are upper-cased, so the match ignores case: "USERPROSPECTPURO"
                // matches "userProspectPuro". A null loginResponse falls to the content_frame
                // branch.
                if (SessionManager.Instance.loginResponse != null && (SessionManager.Instance.loginResponse.userType.ToUpper() == "userProspectPuro".ToUpper() || SessionManager.Instance.loginResponse.userType.ToUpper() == "UserProspectPuroNonCensito".ToUpper()))
                {

                    if (FROM_VANTAGGI)
                    {
                        var fragment2 = FaqDetailFragment.CreateInstance(faq);

                        FragmentTransaction t = this.Activity.SupportFragmentManager.BeginTransaction();
                        if (goToFaqBiometric)
                            t.SetCustomAnimations(Resource.Animation.slide_in_bottom_down, Resource.Animation.none, Resource.Animation.none, Resource.Animation.none);
                        else
                            t.SetCustomAnimations(Resource.Animation.slide_in_right, Resource.Animation.slide_out_left, Resource.Animation.slide_in_left, Resource.Animation.slide_out_right);
                        t.SetCustomAnimations(Resource.Animation.none, Resource.Animation.none, Resource.Animation.none, Resource.Animation.none);
                        t.Replace(Resource.Id.registrationfragment_placeholder, fragment2);
                        t.AddToBackStack(null);
                        t.Commit();
                    }
                    else
                    {
                        ((BaseActivity)this.Activity).PushFragmentInTab(FaqDetailFragment.CreateInstance(faq), Tabs.SUPPORTO);
                    }

                }
                else
                {
                    var fragment2 = FaqDetailFragment.CreateInstance(faq);
                    FragmentTransaction t = this.Activity.SupportFragmentManager.BeginTransaction();
                    t.SetCustomAnimations(Resource.Animation.slide_in_right, Resource.Animation.slide_out_left, Resource.Animation.slide_in_left, Resource.Animation.slide_out_right);
                    t.Replace(Resource.Id.content_frame, fragment2);
                    t.AddToBackStack(null);
                    t.Commit();
                }
            }

        }


        /// <summary>
        /// IFaq callback that forwards the loader state to the hosting BaseActivity.
        /// </summary>
        public void Loader(bool isShow)
        {
            ((BaseActivity)this.Activity).Loader(isShow);
        }

        /// <summary>
        /// Adapter row callback; it passes the FAQ to the presenter instead of navigating here.
        /// </summary>
        public void OnItemClick(FAQ faq)
        {
            this.presenter.FaqClick(faq);
        }
    }
}
