/*
 * Shows a flat list of account-menu entries, each bound into one reused row layout that holds a
 * header band, a titled row with an arrow, and a spacer. OnCreateViewHolder inflates that layout
 * and gives the listener to an AccountHolder. OnBindViewHolder passes the whole list and the
 * index, so the holder can read its own entry. Each bind hides every section through
 * ResetVisibility and then shows only the parts for the entry's TipoRiga. A tap anywhere on the
 * item view sends the last bound ItemAccount to the listener, whatever its type.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Provider;
using Android.Runtime;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;
using NewLoyalty.Account;
using NewLoyalty.Droid.Application.DettaglioFornitura.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.FornitureDetail;
using NewLoyalty.Managers;
using Newtonsoft.Json.Linq;
using static NewLoyalty.Droid.Application.Utility.Tools;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Adapters
{
    public class AccountListAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        /// <summary>
        /// Held by reference and counted live by ItemCount, so after the caller changes it the
        /// RecyclerView has to be notified before the rows match.
        /// </summary>
        private readonly List<ItemAccount> list;
        private readonly IAccountListListener listener;

        public AccountListAdapter(List<ItemAccount> list, IAccountListListener listener)
        {
            this.list = list;
            this.listener = listener;
        }

        public override int ItemCount => list.Count;

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            (holder as AccountHolder).BindAccount(list, position);
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.singleAccountRecyclerView, parent, false);
            return new AccountHolder(itemView, listener);
        }

        /// <summary>
        /// Receives the tapped ItemAccount; header and spacer entries are delivered too, because
        /// the click is set on the whole item view.
        /// </summary>
        public interface IAccountListListener
        {
            void OnItemClick(ItemAccount item);
        }

        public class AccountHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder, View.IOnClickListener
        {
            private readonly RelativeLayout headerRl;
            private readonly TextView headerTv;

            private readonly RelativeLayout itemRl;
            private readonly TextView titleTv;

            private readonly View emptyView;
            private readonly View separatorView;
            private readonly ImageView arrowIv;

            private readonly IAccountListListener listener;
            private ItemAccount model;

            private readonly Context context;

            public AccountHolder(View itemView, IAccountListListener listener) : base(itemView)
            {
                this.context = itemView.Context;

                this.listener = listener;

                // The holder itself is the click target; OnClick reads the model field, so a
                // recycled holder reports the item it was bound to last.
                itemView.SetOnClickListener(this);

                headerRl = itemView.FindViewById<RelativeLayout>(Resource.Id.HeaderRl);
                headerTv = itemView.FindViewById<TextView>(Resource.Id.HeaderTv);
                itemRl = itemView.FindViewById<RelativeLayout>(Resource.Id.ItemRl);
                titleTv = itemView.FindViewById<TextView>(Resource.Id.Title);
                emptyView = itemView.FindViewById<View>(Resource.Id.EmptyView);
                separatorView = itemView.FindViewById<View>(Resource.Id.SeparatorView);
                arrowIv = itemView.FindViewById<ImageView>(Resource.Id.ArrowImage);
            }

            public void BindAccount(List<ItemAccount> list, int position)
            {
                // Stored so that OnClick can report it.
                model = list[position];
                ResetVisibility();

                // Title colour, separator and arrow go back to their defaults on every bind,
                // because a recycled holder may still carry the logout row's colour or hidden
                // arrow.
                titleTv.SetTextColor(context.Resources.GetColor(Resource.Color.dark_grey));
                separatorView.Visibility = ViewStates.Visible;
                arrowIv.Visibility = ViewStates.Visible;

                if (model.tipo == TipoRiga.HEADER)
                {
                    // A header shows its band and title and has no separator beneath it.
                    headerRl.Visibility = ViewStates.Visible;
                    headerTv.Text = model.title;
                    separatorView.Visibility = ViewStates.Gone;
                }
                else if (model.tipo == TipoRiga.ROW)
                {
                    itemRl.Visibility = ViewStates.Visible;
                    titleTv.Text = model?.title;
                }
                else if (model.tipo == TipoRiga.LOGOUT)
                {
                    // The logout entry is a plain row without the arrow; its title colour follows
                    // the session's whitelist flag, magenta dark when whitelisted and battleship
                    // grey otherwise.
                    arrowIv.Visibility = ViewStates.Gone;
                    itemRl.Visibility = ViewStates.Visible;
                    titleTv.Text = model?.title;

                    if (SessionManager.Instance.IsWhiteListed)
                    {
                        titleTv.SetTextColor(Android.Graphics.Color.ParseColor(Helper.ColorApp.MAGENTA_DARK));
                    }
                    else
                    {
                        titleTv.SetTextColor(context.Resources.GetColor(Resource.Color.battleship_grey));
                    }

                }
                else if (model.tipo == TipoRiga.SPACE)
                {
                    // A spacer shows only the empty view; the separator and arrow keep the
                    // visibility set above.
                    emptyView.Visibility = ViewStates.Visible;
                }


                // A header with another entry after it also has its separator hidden; for the
                // other types this check changes nothing.
                if (position + 1 < list.Count)
                {
                    if (model.tipo == TipoRiga.HEADER)
                    {
                        separatorView.Visibility = ViewStates.Gone;
                    } 
                }

            }

            public void ResetVisibility()
            {
                // Hides arrow, header, row, separator and spacer so that each bind starts from a
                // blank row.
                arrowIv.Visibility = ViewStates.Gone;
                headerRl.Visibility = ViewStates.Gone;
                itemRl.Visibility = ViewStates.Gone;
                separatorView.Visibility = ViewStates.Gone;
                emptyView.Visibility = ViewStates.Gone;
            }

            public void OnClick(View v)
            {
                listener?.OnItemClick(model);
            }
        }
    }
}
