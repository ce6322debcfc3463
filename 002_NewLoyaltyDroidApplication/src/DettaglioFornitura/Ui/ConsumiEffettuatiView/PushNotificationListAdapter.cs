/*
 * Renders a list of detail sections, each cast to SectionPush, in one shared row layout. Each row
 * has separate areas for a loading spinner, placeholder text, an archive row, a header and a
 * notification item. BindPush first hides the main areas through ResetVisibility, then turns the
 * separator on, then calls the one Set* method that matches the entry's typePushNotfication to
 * show its own area. That order matters because recycled holders keep the visibility left by their
 * previous bind. A tap anywhere on a row sends the bound SectionPush to IPushNotificationListener.
 */
using AndroidX.RecyclerView.Widget;
using Android.Widget;
using Newtonsoft.Json;
using NewLoyalty.FornitureDetail;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Android.Content;
using Android.Views;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Subscription.Model;
using AndroidX.ViewPager.Widget;
using Android.App;
using static NewLoyalty.Droid.Application.DettaglioFornitura.Ui.ConsumiEffettuatiView;
using NewLoyalty.Droid.Application.DettaglioFornitura.Adapters;
using AndroidX.Core.Content;
using Android.Graphics;
using AndroidX.SwipeRefreshLayout.Widget;
using Android.Util;
using Xamarin.Essentials;
using Google.Android.Material.SwitchMaterial;
using AndroidX.Core.Graphics.Drawable;
using Application = Android.App.Application;
using Object = Java.Lang.Object;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.Switch;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Adapters
{
    public class PushNotificationListAdapter : RecyclerView.Adapter
    {
        List<SezioneDettaglioFornitura> list;
        IPushNotificationListener listener;
        ISectionListener sectionListener;
        public PushNotificationListAdapter(List<SezioneDettaglioFornitura> list, IPushNotificationListener listener, ISectionListener sectionListener)
        {
            this.list = list;
            this.listener = listener;
            this.sectionListener = sectionListener;
        }

        /// <summary>
        /// The list is read without a null check, so the adapter needs a non-null list.
        /// </summary>
        public override int ItemCount => list.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as PushHolder).BindPush(list, position);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new PushHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.lista_push_not_item, parent, false), listener, sectionListener);
        }

        /// <summary>
        /// The holder is its own click listener and registers itself once in the constructor, so
        /// rebinding never stacks up extra listeners.
        /// </summary>
        public class PushHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            RelativeLayout relativeLo;
            RelativeLayout headerRl, placeholderRl, archivioRl, pushNotificationRl;
            TextView headerTv, placeholderTv, archivioTv, titlePushNotification, descriptionNotification, dateNotification;
            ImageView notificationDot, arrowImage;
            View separatorView;
            IPushNotificationListener listener;
            ISectionListener sectionListener;
            /// <summary>
            /// Replaced on every bind. OnClick therefore reports whichever entry the holder is
            /// showing at the moment of the tap.
            /// </summary>
            SectionPush model;
            ProgressBar progressBar;
            bool isFirstTime = true;
            Context context;


            public PushHolder(View itemView, IPushNotificationListener listener, ISectionListener sectionListener) : base(itemView)
            {
                this.context = itemView.Context;
                this.listener = listener;
                this.sectionListener = sectionListener;
                itemView.SetOnClickListener(this);

                relativeLo = itemView.FindViewById<RelativeLayout>(Resource.Id.relative_lo);
                arrowImage = itemView.FindViewById<ImageView>(Resource.Id.arrow_image);
                headerRl = itemView.FindViewById<RelativeLayout>(Resource.Id.header_rl);
                headerTv = itemView.FindViewById<TextView>(Resource.Id.header_tv);
                placeholderRl = itemView.FindViewById<RelativeLayout>(Resource.Id.placeholder_rl);
                placeholderTv = itemView.FindViewById<TextView>(Resource.Id.placeholder_tv);
                progressBar = itemView.FindViewById<ProgressBar>(Resource.Id.progress_bar);
                archivioRl = itemView.FindViewById<RelativeLayout>(Resource.Id.archivio_rl);
                archivioTv = itemView.FindViewById<TextView>(Resource.Id.archivio_tv);
                pushNotificationRl = itemView.FindViewById<RelativeLayout>(Resource.Id.push_notification_rl);
                notificationDot = itemView.FindViewById<ImageView>(Resource.Id.notification_dot);
                titlePushNotification = itemView.FindViewById<TextView>(Resource.Id.titte_push_notification);
                descriptionNotification = itemView.FindViewById<TextView>(Resource.Id.description_notification);
                dateNotification = itemView.FindViewById<TextView>(Resource.Id.date_notification);
                separatorView = itemView.FindViewById<View>(Resource.Id.separatorView);
            }

            public void BindPush(List<SezioneDettaglioFornitura> list, int position)
            {
                // This is a direct cast, so an entry that is not a SectionPush throws
                // InvalidCastException. A null entry passes the cast, all the flags below come out
                // false, and the row ends up showing only the separator.
                model = (SectionPush)list[position];
                // Resets the containers first so that leftovers from the holder's previous type
                // don't show through. Each branch then switches on only what it needs.
                ResetVisibility();
                bool isPlaceholder = model?.typePushNotfication == TypePushNotfication.PLACEHOLDER;
                bool isArchivio = model?.typePushNotfication == TypePushNotfication.STORICO;
                bool isHeader = model?.typePushNotfication == TypePushNotfication.HEADER;
                bool isloading = model?.typePushNotfication == TypePushNotfication.IS_LOADING;
                // List items use the same layout as the latest notification.
                bool isItemPush = model?.typePushNotfication == TypePushNotfication.FIRST_PUSH || model?.typePushNotfication == TypePushNotfication.ITEM_LIST;

                // The separator is turned on for every type before branching, and SetIsStorico
                // hides it again. Moving this line below the branches would bring the separator
                // back on archive rows.
                separatorView.Visibility = ViewStates.Visible;
                SetPaddingSeparationView();

                // The types are mutually exclusive, so at most one branch runs. A type that
                // matches none of them leaves the row with just the separator showing.
                if (isloading)
                {
                    setViewsIsLoading();
                    return;
                }
                if (isPlaceholder)
                {
                    SetPlaceholder();
                    return;
                }
                if (isArchivio)
                {
                    SetIsStorico();
                    return;
                }
                if (isHeader)
                {
                    SetIsHeader();
                    return;
                }
                if (isItemPush)
                {
                    SetPushItem();
                    return;
                }
            }

            /// <summary>
            /// The values are raw pixels rather than dp, so the indent looks narrower on dense
            /// screens.
            /// </summary>
            public void SetPaddingSeparationView()
            {
                var left = 20;
                var top = 0;
                var right = 10;
                var bottom = 0;

                separatorView.SetPadding(left, top, right, bottom);
            }

            /// <summary>
            /// The loading state reuses the placeholder area to host the progress bar. The header
            /// stays hidden because ResetVisibility already hid it.
            /// </summary>
            public void setViewsIsLoading()
            {

                placeholderRl.Visibility = ViewStates.Visible;
                progressBar.Visibility = ViewStates.Visible;

                archivioRl.Visibility = ViewStates.Gone;
                arrowImage.Visibility = ViewStates.Gone;
                pushNotificationRl.Visibility = ViewStates.Gone;
            }

            void SetPlaceholder()
            {

                // Titles longer than 50 characters get the row resized to wrap its content and are
                // shown with a line break above and below; the model keeps its own title.
                string title = model?.title;
                if (model != null && model.title != null && model.title.Length > 50)
                {
                    // Swaps in a wrap-content height so the two extra line breaks and the long
                    // text fit instead of being clipped.
                    relativeLo.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                    title = "<br>" + model.title + "<br>";
                }

                // The title goes through Tools.GetSpannedFromHtml, so it is treated as HTML markup
                // and the <br> tags added above act as line breaks.
                placeholderTv.TextFormatted = Tools.GetSpannedFromHtml(title);
                placeholderRl.Visibility = ViewStates.Visible;

                arrowImage.Visibility = ViewStates.Gone;
                progressBar.Visibility = ViewStates.Gone;
                archivioRl.Visibility = ViewStates.Gone;
            }

            void SetIsStorico()
            {

                // Archive rows hide the separator that BindPush turned on just before calling
                // this.
                archivioTv.Text = model?.title;
                archivioRl.Visibility = ViewStates.Visible;
                separatorView.Visibility = ViewStates.Gone;
                progressBar.Visibility = ViewStates.Gone;
            }
            /// <summary>
            /// Hides the five main containers and the separator. The progress bar and the arrow are
            /// not touched here, so each Set* method sets them itself.
            /// </summary>
            public void ResetVisibility()
            {
                headerRl.Visibility = ViewStates.Gone;
                placeholderRl.Visibility = ViewStates.Gone;
                archivioRl.Visibility = ViewStates.Gone;
                pushNotificationRl.Visibility = ViewStates.Gone;
                separatorView.Visibility = ViewStates.Gone;
            }

            void SetIsHeader()
            {
                headerTv.Text = model?.title;
                headerRl.Visibility = ViewStates.Visible;

                archivioRl.Visibility = ViewStates.Gone;
                arrowImage.Visibility = ViewStates.Gone;
                pushNotificationRl.Visibility = ViewStates.Gone;
            }

            /// <summary>
            /// Reads model.pushNotification without a null check, so entries of these two types
            /// need a non-null pushNotification.
            /// </summary>
            void SetPushItem()
            {
                relativeLo.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                pushNotificationRl.Visibility = ViewStates.Visible;
                progressBar.Visibility = ViewStates.Gone;
                arrowImage.Visibility = ViewStates.Visible;
                headerRl.Visibility = ViewStates.Gone;
                placeholderRl.Visibility = ViewStates.Gone;
                archivioRl.Visibility = ViewStates.Gone;
                // An unread notification (isRead false) shows the dot, and a read one hides it.
                notificationDot.Visibility = model.pushNotification.isRead ? ViewStates.Gone : ViewStates.Visible;
                // The date line is hidden when dataInserimento is null or empty, so the row
                // doesn't keep a blank gap.
                dateNotification.Visibility = !string.IsNullOrEmpty(model.pushNotification.dataInserimento) ? ViewStates.Visible : ViewStates.Gone;

                titlePushNotification.Text = model?.pushNotification.titoloOfferta;
                descriptionNotification.Text = model?.pushNotification.descrizioneNotifica;
                dateNotification.Text = model?.pushNotification.dataInserimento;
            }

            /// <summary>
            /// Fires for every row type, including headers, placeholders and loading rows. The
            /// listener gets whichever SectionPush is bound and must check its type itself. A null
            /// listener is skipped.
            /// </summary>
            public void OnClick(View v)
            {
                listener?.OnItemPushClick(model);
            }
        }

        public interface IPushNotificationListener
        {
            void OnItemPushClick(SectionPush item);
        }
    }
}
