/*
 * Shows one FAQ entry: its title in a header and its detail items in a vertical RecyclerView.
 * CreateInstance packs the FAQ into the fragment arguments as JSON, and OnViewCreated reads it
 * back before it binds the views. The back icon pops the back stack through BaseActivity. When the
 * view is destroyed, a shared-preferences flag set by FaqFragment decides whether one more
 * back-stack pop happens.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Supporto.Adapters;
using static NewLoyalty.Models.AppConfig;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.Supporto.Fragments
{
    public class FaqDetailFragment : BaseFragment, View.IOnClickListener
    {
        /// <summary>
        /// Bundle key that CreateInstance writes the JSON under and OnViewCreated reads it from.
        /// </summary>
        public const string KEY_FAQ = "KEY_FAQ";
        private ImageView backIv;
        private TextView titleTv;
        private RecyclerView faqDetailRv;
        private FaqDetailListAdapter adapter;
        private FAQ faq;
        /// <summary>
        /// The FAQ is serialized to a JSON string so it can travel in the arguments Bundle, which
        /// Android keeps when the fragment is re-created.
        /// </summary>
        public static FaqDetailFragment CreateInstance(FAQ faq)
        {
            var args = new Bundle();
            args.PutString(KEY_FAQ, JsonConvert.SerializeObject(faq));

            var fragment = new FaqDetailFragment
            {
                Arguments = args
            };

            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_faq_detail, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // With no arguments or no key, faq stays null, and the null-conditional reads below
            // then pass a null title and a null detail list on.
            if (this.Arguments != null && this.Arguments.ContainsKey(KEY_FAQ))
            {
                faq = JsonConvert.DeserializeObject<FAQ>(this.Arguments.GetString(KEY_FAQ));
            }

            backIv = view.FindViewById<ImageView>(Resource.Id.backIv);
            backIv.SetOnClickListener(this);

            titleTv = view.FindViewById<TextView>(Resource.Id.titleTv);
            titleTv.Text = faq?.title;

            faqDetailRv = view.FindViewById<RecyclerView>(Resource.Id.faqDetailRv);

            adapter = new FaqDetailListAdapter(faq?.faqDetail);
            LinearLayoutManager layoutManager = new LinearLayoutManager(this.Activity, LinearLayoutManager.Vertical, false);
            faqDetailRv.SetLayoutManager(layoutManager);
            faqDetailRv.SetAdapter(adapter);

        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // FaqFragment.OnDestroyView sets this flag to "BUTTON_BACK" when it leaves while it
            // holds "CREDENZIALI_ERRATE".
            ISharedPreferences pref = Activity.BaseContext.GetSharedPreferences("identifierCredErrate", FileCreationMode.Private);
            // The null default means a missing entry never matches.
            if (pref.GetString("identifierCredErrate", null) == "BUTTON_BACK")
            {
                // The flag is cleared to an empty string before popping, so a later destroy of
                // this fragment does not pop again; Commit writes synchronously.
                var ed = pref.Edit();
                ed.PutString("identifierCredErrate", "");
                ed.Commit();
                ((BaseActivity)this.Activity).BackStackFragment();
            }

        }

        public void OnClick(View v)
        {
            // Clicks are told apart by view id, and only the back icon is wired to this listener.
            if (v.Id == backIv.Id)
            {
                ((BaseActivity)this.Activity).BackStackFragment();
            }
        }
    }
}
