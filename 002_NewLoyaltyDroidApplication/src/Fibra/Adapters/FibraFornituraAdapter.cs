/*
 * Fornitura items (ItemFornituraFibra) appear as selectable cards in a RecyclerView, each with a
 * radio button and a type icon. The adapter keeps the caller's list and creates holders that carry
 * the listener. A tap on a card, or on its radio button, reports the holder's adapter position,
 * and the listener decides what selecting means. Binding copies labels and values from the item
 * and colors two texts from color strings the item supplies. It also uses the item's type to pick
 * an icon and a card variant: a detailed card for fibra and xdsl, or a new-activation note for
 * stopADF.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Fibra.forniture;
using NewLoyalty.Fibra.leadACaldo;
using NewLoyalty.Droid.Application.Utility;

namespace NewLoyalty.Droid.Application.Fibra.Adapters
{

    public class FibraFornituraAdapter : RecyclerView.Adapter
    {

        /// <summary>
        /// The caller's list, not a copy. flagSelezionato on its items sets the radio buttons on
        /// each bind.
        /// </summary>
        private List<ItemFornituraFibra> fornituraFibraList;
        private PromoViewHolder.IFibraFornituraListener listener;

        /// <summary>
        /// Holders receive the listener when they are created, so it must be set before rows are
        /// built.
        /// </summary>
        public void SetListener(PromoViewHolder.IFibraFornituraListener listener)
        {
            this.listener = listener;
        }

        public FibraFornituraAdapter()
        {
            fornituraFibraList = new List<ItemFornituraFibra>();
        }

        public void UpdateAdapter(List<ItemFornituraFibra> promoList)
        {
            // Null keeps the current list. The view is refreshed either way, which is also how a
            // changed flagSelezionato becomes visible.
            if (promoList != null)
            {
                fornituraFibraList = promoList;
            }
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as PromoViewHolder).Bind(fornituraFibraList[position]);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new PromoViewHolder(LayoutInflater.From(parent.Context).
                    Inflate(Resource.Layout.single_item_fibra_fornitura, parent, false), listener);
        }

        public override int ItemCount => fornituraFibraList.Count;

        public List<ItemFornituraFibra> GetList()
        {
            return fornituraFibraList;
        }

        public ItemFornituraFibra GetElemFromPosition(int position)
        {
            return fornituraFibraList[position];
        }

        public class PromoViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private RadioButton radioButton;
            private ImageView tipoFornituraIv;
            private TextView indirizzoTv;
            private TextView numeroClienteTv;
            private TextView coperturaTv;
            private TextView coperturaValueTv;
            private TextView indirizzoValueTv;
            private TextView numeroClienteValueTv;
            private TextView fibraAttivaTv;
            private TextView nuovaAttivazioneTv;
            private TextView nuovaAttivazioneValueTv;
            private IFibraFornituraListener listener;


            public PromoViewHolder(View itemView, IFibraFornituraListener listener) : base(itemView)
            {
                this.listener = listener;
                tipoFornituraIv = itemView.FindViewById<ImageView>(Resource.Id.tipo_fornitura_iv);
                indirizzoTv = itemView.FindViewById<TextView>(Resource.Id.indirizzo_tv);
                numeroClienteTv = itemView.FindViewById<TextView>(Resource.Id.numero_cliente_tv);
                coperturaTv = itemView.FindViewById<TextView>(Resource.Id.copertura_tv);
                indirizzoValueTv = itemView.FindViewById<TextView>(Resource.Id.indirizzo_value_tv);
                numeroClienteValueTv = itemView.FindViewById<TextView>(Resource.Id.numero_cliente_value_tv);
                coperturaValueTv = itemView.FindViewById<TextView>(Resource.Id.copertura_value_tv);
                fibraAttivaTv = itemView.FindViewById<TextView>(Resource.Id.fibra_attiva_tv);
                radioButton = itemView.FindViewById<RadioButton>(Resource.Id.fornitura_rb);
                nuovaAttivazioneTv = itemView.FindViewById<TextView>(Resource.Id.nuova_attivazione_tv);
                nuovaAttivazioneValueTv = itemView.FindViewById<TextView>(Resource.Id.nuova_attivazione_value_tv);
                // The card and its radio button are both wired to the listener and report the same
                // position.
                itemView.SetOnClickListener(this);
                radioButton.Click += FornituraClick;
            }

            public void OnClick(View view)
            {
                // AdapterPosition is -1 (RecyclerView.NoPosition) when the holder is not bound,
                // and that value is passed on unchanged.
                listener?.OnFornituraClick(AdapterPosition);
            }

            private void FornituraClick(object sender, EventArgs e)
            {
                listener?.OnFornituraClick(AdapterPosition);
            }

            public void Bind(ItemFornituraFibra itemFornituraFibra)
            {
                indirizzoTv.Text = itemFornituraFibra.labelTitleFornitura;
                numeroClienteTv.Text = itemFornituraFibra.labelTitleNumeroCliente;
                coperturaTv.Text = itemFornituraFibra.labelTitleCopertura;
                indirizzoValueTv.Text = itemFornituraFibra.indFornitura;
                numeroClienteValueTv.Text = itemFornituraFibra.codiceFornitura;
                coperturaValueTv.Text = itemFornituraFibra.GetCopertura();
                fibraAttivaTv.Text = itemFornituraFibra.GetFibraGiaAttiva();
                nuovaAttivazioneTv.Text = itemFornituraFibra.labelTitleNuovaAttivazione;
                // note is treated as HTML and shown as styled text.
                nuovaAttivazioneValueTv.TextFormatted = Tools.GetSpannedFromHtml(itemFornituraFibra.note);
                // ParseColor accepts strings such as "#RRGGBB" or "#AARRGGBB" and throws on other
                // formats, so both color getters must return such a value.
                fibraAttivaTv.SetTextColor(Android.Graphics.Color.ParseColor(itemFornituraFibra.GetFibraGiaAttivaColore()));
                coperturaValueTv.SetTextColor(Android.Graphics.Color.ParseColor(itemFornituraFibra.GetCoperturaColore()));
                // The checked state comes only from the model, and tapping the radio writes
                // nothing back. A change survives a rebind only if flagSelezionato is set on the
                // item.
                radioButton.Checked = itemFornituraFibra.flagSelezionato;
                // A disabled radio button does not turn off the card's own click listener, so a
                // tap on the card is still reported.
                radioButton.Enabled = itemFornituraFibra.FornituraSelezionabile();
                SetImageResource(itemFornituraFibra);
            }

            private void SetImageResource(ItemFornituraFibra itemFornituraFibra)
            {
                // A type outside these three cases leaves the icon and field visibility from this
                // holder's previous bind.
                switch (itemFornituraFibra.GetTypeFornituraFibra())
                {
                    case TypeFornituraFibra.fibra:
                        tipoFornituraIv.SetImageResource(Resource.Drawable.abi_fibra);
                        setFornituraCard(true);
                        break;
                    case TypeFornituraFibra.xdsl:
                        tipoFornituraIv.SetImageResource(Resource.Drawable.abi_adsl_vdsl);
                        setFornituraCard(true);
                        break;
                    case TypeFornituraFibra.stopADF:
                        tipoFornituraIv.SetImageResource(Resource.Drawable.abi_stop_adsl);
                        setFornituraCard(false);
                        break;
                }
            }

            /// <summary>
            /// true shows the address, customer number, coverage and fibra-attiva texts and hides
            /// the new-activation pair; false does the reverse. For example, stopADF passes false,
            /// so of these views only the new-activation label and its HTML note stay visible.
            /// </summary>
            private void setFornituraCard(Boolean isVisible)
            {
                indirizzoTv.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
                numeroClienteTv.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
                coperturaTv.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
                indirizzoValueTv.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
                numeroClienteValueTv.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
                coperturaValueTv.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
                fibraAttivaTv.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
                nuovaAttivazioneTv.Visibility = isVisible ? ViewStates.Gone : ViewStates.Visible;
                nuovaAttivazioneValueTv.Visibility = isVisible ? ViewStates.Gone : ViewStates.Visible;
            }

            /// <summary>
            /// Receives the adapter position of the tapped card or radio button.
            /// </summary>
            public interface IFibraFornituraListener
            {

                void OnFornituraClick(int index);
            }
        }

    }
}
