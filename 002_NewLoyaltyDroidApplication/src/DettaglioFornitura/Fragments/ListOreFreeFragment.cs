/*
 * Shows a supply's Ore Free slots and sends taps on them to PresenterGestisciOreFree.
 * CreateInstance stores the card in the arguments as JSON. OnViewCreated reads it back, builds the
 * presenter around it, wires the back arrow and then starts the presenter. From then on the
 * presenter drives the screen through the IGestisciOreFree methods: the title, a full list to
 * show, the editor to open for a row, the loader and closing the page. Each list given to
 * ReloadList gets a fresh OreFreeAdapter, whose holders pass the tapped item to presenter.TapRow.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Home.Enums;
using NewLoyalty.OreFree.MVP;
using NewLoyalty.OreFree.MVP.Models;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Fragments
{
    /// <summary>
    /// "Gestisci Ore Free": the Fascia Base and the slot of each of the next days, for
    /// PresenterGestisciOreFree; a slot row opens its editor (ModificaFasciaFragment).
    /// </summary>
    public class ListOreFreeFragment : BaseFragment, IGestisciOreFree
    {
        /// <summary>
        /// Argument key under which CreateInstance writes the card as JSON and OnViewCreated reads
        /// it back.
        /// </summary>
        private const string KEY_CARD = "KEY_CARD";

        private PresenterGestisciOreFree presenter;
        private TextView titleTv;
        private RecyclerView oreFreeRv;

        /// <summary>
        /// The card travels as a JSON string, so a recreated fragment can rebuild it from Arguments
        /// alone; the presenter receives a deserialized copy, not the caller's object.
        /// </summary>
        public static ListOreFreeFragment CreateInstance(Card card)
        {
            var args = new Bundle();
            args.PutString(KEY_CARD, JsonConvert.SerializeObject(card));
            return new ListOreFreeFragment { Arguments = args };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_list_ore_free, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The presenter is made anew for every view; this needs the Arguments set by
            // CreateInstance, and without them Arguments is null and the line throws.
            presenter = new PresenterGestisciOreFree(this, JsonConvert.DeserializeObject<Card>(Arguments.GetString(KEY_CARD)));
            titleTv = view.FindViewById<TextView>(Resource.Id.title_tv);
            oreFreeRv = view.FindViewById<RecyclerView>(Resource.Id.oreFreeRv);
            // A RecyclerView lays out no rows without a layout manager, so it is set before any
            // adapter arrives.
            oreFreeRv.SetLayoutManager(new LinearLayoutManager(Activity));
            view.FindViewById<ImageView>(Resource.Id.back_iv).Click += (sender, e) => presenter.TapBackButton();
            // Runs last, so titleTv and oreFreeRv are already assigned for any SetTitlePage or
            // ReloadList call that follows.
            presenter.OnViewReady();
        }

        public void SetTitlePage(string titlePage)
        {
            titleTv.Text = titlePage;
        }

        /// <summary>
        /// May be called off the UI thread, so the new adapter is posted to it; each call replaces
        /// the adapter instead of notifying the old one, and a detached fragment (null Activity)
        /// drops the update.
        /// </summary>
        public void ReloadList(List<ModelGestioneOreFree> list)
        {
            Activity?.RunOnUiThread(() => oreFreeRv.SetAdapter(new OreFreeAdapter(list, presenter.TapRow)));
        }

        /// <summary>
        /// The editor goes onto the Forniture tab's stack, and the item travels to it as JSON
        /// through ModificaFasciaFragment.CreateInstance.
        /// </summary>
        public void GoToSlider(ModelGestioneOreFree item)
        {
            ((BaseActivity)Activity).PushFragmentInTab(ModificaFasciaFragment.CreateInstance(item), Tabs.FORNITURE);
        }

        /// <summary>
        /// Pops this page; the null-conditional skips the call once the fragment is detached.
        /// </summary>
        public void ClosePage()
        {
            ((BaseActivity)Activity)?.BackStackFragment();
        }

        public void Loader(bool isShow)
        {
            ((BaseActivity)Activity)?.Loader(isShow);
        }

        /// <summary>
        /// Header and description rows show their text; slot rows the day (or "Fascia Base") and its hours.
        /// </summary>
        private class OreFreeAdapter : RecyclerView.Adapter
        {
            /// <summary>
            /// The presenter's list is kept by reference, so ItemCount and Bind read whatever it
            /// holds at the time they run.
            /// </summary>
            private readonly List<ModelGestioneOreFree> list;
            /// <summary>
            /// Receives the model of the tapped row; ReloadList passes presenter.TapRow here.
            /// </summary>
            private readonly Action<ModelGestioneOreFree> tap;

            public OreFreeAdapter(List<ModelGestioneOreFree> list, Action<ModelGestioneOreFree> tap)
            {
                this.list = list;
                this.tap = tap;
            }

            public override int ItemCount => list.Count;

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                // Every row type uses the same row_day_free layout and viewType is ignored; Bind
                // decides which parts of it show.
                return new Holder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_day_free, parent, false), this);
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                ((Holder)holder).Bind(list[position]);
            }

            private class Holder : RecyclerView.ViewHolder
            {
                private readonly TextView titleTv, upLeftTv, upRightTv, downLeftTv, downRightTv;
                private readonly View dayContainer, progressBar;
                /// <summary>
                /// Replaced on each Bind, so the click handler, attached only once in the
                /// constructor, reports the item the recycled holder currently shows.
                /// </summary>
                private ModelGestioneOreFree model;

                public Holder(View itemView, OreFreeAdapter adapter) : base(itemView)
                {
                    titleTv = itemView.FindViewById<TextView>(Resource.Id.titleTv);
                    dayContainer = itemView.FindViewById(Resource.Id.dayContainer);
                    upLeftTv = itemView.FindViewById<TextView>(Resource.Id.upLeftTv);
                    upRightTv = itemView.FindViewById<TextView>(Resource.Id.upRightTv);
                    downLeftTv = itemView.FindViewById<TextView>(Resource.Id.downLeftTv);
                    downRightTv = itemView.FindViewById<TextView>(Resource.Id.downRightTv);
                    progressBar = itemView.FindViewById(Resource.Id.progressBar);
                    // The lambda reads model when the click happens, not when the holder is made.
                    itemView.Click += (sender, e) => adapter.tap(model);
                }

                public void Bind(ModelGestioneOreFree item)
                {
                    model = item;
                    // Only TypeRow.Row items show the day block; header and description items show
                    // only titleTv.
                    bool isRow = item.typeRow == TypeRow.Row;
                    titleTv.Visibility = isRow ? ViewStates.Gone : ViewStates.Visible;
                    // The HTML text is set for every row, including slot rows where titleTv is
                    // hidden.
                    titleTv.TextFormatted = Tools.GetSpannedFromHtml(item.value);
                    if (item.typeRow == TypeRow.Description && !string.IsNullOrEmpty(item.color))
                    {
                        titleTv.SetTextColor(Tools.GetColor(item.color));
                    }
                    dayContainer.Visibility = isRow ? ViewStates.Visible : ViewStates.Gone;
                    // The spinner shows only on a slot row in load mode; on header rows it stays
                    // hidden whatever isLoadMode holds.
                    progressBar.Visibility = isRow && item.isLoadMode ? ViewStates.Visible : ViewStates.Gone;
                    upLeftTv.Text = item.leftUp;
                    upRightTv.Text = item.rightUp;
                    downLeftTv.Text = item.leftDown;
                    downRightTv.Text = item.rightDown;
                    // A disabled slot row is dimmed to 40% opacity and header rows stay opaque;
                    // this changes only the look, and a click still reaches tap.
                    ItemView.Alpha = isRow && !item.isEnable ? 0.4f : 1;
                }
            }
        }
    }
}
