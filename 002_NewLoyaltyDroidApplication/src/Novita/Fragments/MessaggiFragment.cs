/*
 * Screen that shows a list of PushNotificationModel messages. OnViewCreated creates the presenter
 * with this fragment as the view, binds the title and back icon, then calls OnViewReady. SetList
 * supplies the adapter. Message taps come from the adapter into OnMessaggioClick and go to
 * presenter.TapMessaggio. The CTA callbacks act on a NotificationCTA: its content is opened as an
 * external link or dialled as a phone number, and OpenLoyalty ignores it and goes to the loyalty
 * home. DismissPage and RefreshList let the presenter close the screen or redraw the current rows.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;

using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Novita.Adapters;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.Novita;
using static NewLoyalty.Novita.MessaggiNovita;
using NewLoyalty.Utils;

using System.Collections.Generic;

namespace NewLoyalty.Droid.Application.Novita.Fragments
{
    public class MessaggiFragment : BaseFragment, IMessaggiNovita, MessaggiListAdapter.MessaggiListListener, View.IOnClickListener
    {
        MessaggiNovitaPresenter presenter;
        ImageView backIv;
        TextView titleTv;
        RecyclerView messaggiRv;
        MessaggiListAdapter adapter;

        public static MessaggiFragment CreateInstance()
        {
            var args = new Bundle();
            return new MessaggiFragment { Arguments = args };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_lista_messaggi, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            presenter = new MessaggiNovitaPresenter(this);

            backIv = view.FindViewById<ImageView>(Resource.Id.back_iv);
            backIv.SetOnClickListener(this);
            // Enlarges the small back icon's tappable area by a shared constant without changing
            // how it looks.
            Tools.ExpandTouchArea(backIv, Helper.Constants.EXPAND_TOUCH_AREA_PX);
            titleTv = view.FindViewById<TextView>(Resource.Id.title_tv);
            titleTv.Text = presenter.GetTitle;

            // The RecyclerView stays empty until SetList attaches a layout manager and adapter.
            messaggiRv = view.FindViewById<RecyclerView>(Resource.Id.messages_rv);

            presenter.OnViewReady();
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.back_iv:
                    ((BaseActivity)this.Activity).BackStackFragment();
                    break;
            }
        }

        /// <summary>
        /// Replaces any earlier adapter with a new one built on the given list. The adapter reports
        /// taps back to this fragment.
        /// </summary>
        public void SetList(List<PushNotificationModel> list)
        {
            adapter = new MessaggiListAdapter(list, this);
            var layout = new LinearLayoutManager(this.Context, LinearLayoutManager.Vertical, false);
            messaggiRv.SetLayoutManager(layout);
            messaggiRv.SetAdapter(adapter);
        }

        public void Loader(bool isShow)
        {
            ((BaseActivity)this.Activity).Loader(isShow);
        }

        public void OpenExternalLink(NotificationCTA cta)
        {
            ((BaseActivity)Activity).OpenExternalLink(cta.content);
        }

        public void OpenCall(NotificationCTA cta)
        {
            // Only the content string is used; the rest of the CTA is ignored.
            NavigationManager.CallTelephoneNumber(cta.content);
        }

        public void OpenLoyalty(NotificationCTA cta)
        {
            NavigationManager.GoToHomeLoyalty();
        }

        public void OnMessaggioClick(PushNotificationModel model)
        {
            presenter.TapMessaggio(model);
        }

        /// <summary>
        /// Activity is null once the fragment is detached. Returning early avoids calling
        /// BackStackFragment on a null host.
        /// </summary>
        public void DismissPage()
        {
            if (Activity == null)
            {
                return;
            }

            ((BaseActivity)this.Activity).BackStackFragment();
        }

        /// <summary>
        /// Requires SetList to have run first. Before that, adapter is null and this throws
        /// NullReferenceException.
        /// </summary>
        public void RefreshList()
        {
            adapter.NotifyDataSetChanged();
        }
    }
}
