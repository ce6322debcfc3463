/*
 * A RecyclerView shows CheckAddressModel entries as label-and-input rows, and each edit is written
 * straight back into the model for its row. The adapter keeps the list it is given and creates one
 * holder per visible row, handing each holder the shared listener. Each holder stores the typed
 * text in its model and then calls the listener, so the caller can read current values through
 * GetList.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Fibra.forniture;
using NewLoyalty.Fibra.leadACaldo;
using NewLoyalty.Fibra.leadACaldo.model;

namespace NewLoyalty.Droid.Application.Fibra.Adapters
{
    public class CheckAddressAdapter : RecyclerView.Adapter
    {

        /// <summary>
        /// The caller's list, held by reference, so edits in the rows change the models inside it.
        /// </summary>
        private List<CheckAddressModel> checkAddressList;
        private CheckAddressAdapterListener listener;

        /// <summary>
        /// Holders capture the listener when they are created, so a later call does not reach
        /// holders that already exist.
        /// </summary>
        public void SetListener(CheckAddressAdapterListener listener)
        {
            this.listener = listener;
        }

        public CheckAddressAdapter()
        {
            checkAddressList = new List<CheckAddressModel>();
        }

        public void UpdateAdapter(List<CheckAddressModel> checkAddressList)
        {
            // A null list keeps the current one, but the view is still refreshed.
            if (checkAddressList != null)
            {
                this.checkAddressList = checkAddressList;
            }
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as CheckAddressViewHolder).Bind(checkAddressList[position]);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Uses single_item_info_user, the same row layout as InfoUserAdapter.
            return new CheckAddressViewHolder(LayoutInflater.From(parent.Context).
                    Inflate(Resource.Layout.single_item_info_user, parent, false), listener);
        }

        public override int ItemCount => checkAddressList.Count;
        
        public List<CheckAddressModel> GetList()
        {
            return checkAddressList;
        }

        public CheckAddressModel GetElemFromPosition(int position)
        {
            return checkAddressList[position];
        }

        public class CheckAddressViewHolder : RecyclerView.ViewHolder
        {
            private CheckAddressModel checkAddressModel;
            private TextView labelTv;
            private EditText infoEt;
            private CheckAddressAdapterListener listener;

            public CheckAddressViewHolder(View itemView, CheckAddressAdapterListener listener) : base(itemView)
            {
                this.listener = listener;
                labelTv = itemView.FindViewById<TextView>(Resource.Id.label_tv);
                infoEt = itemView.FindViewById<EditText>(Resource.Id.info_et);
            }

            /// <summary>
            /// Each bind removes the TextChanged handler before setting Text and adds it back
            /// afterwards, as the contact rows do. Unlike the contact rows, the background and input
            /// type are never changed here.
            /// </summary>
            public void Bind(CheckAddressModel checkAddressModel)
            {
                this.checkAddressModel = checkAddressModel;
                labelTv.Text = checkAddressModel.title;
                infoEt.Hint = checkAddressModel.hint;
                infoEt.TextChanged -= InfoEt_TextChanged;
                infoEt.Text = checkAddressModel.value;
                infoEt.Enabled = checkAddressModel.isEdit;
                infoEt.TextChanged += InfoEt_TextChanged;
            }

            private void InfoEt_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
            {
                // e.Text is a character sequence, and Concat joins it into the field's full
                // current text. The listener is then called once per change, not once per finished
                // field.
                checkAddressModel.value = string.Concat(e.Text);
                listener?.OnAddressCharInsert();
            }

        }

        /// <summary>
        /// Called after each text change in any row, without saying which row changed.
        /// </summary>
        public interface CheckAddressAdapterListener
        {
            void OnAddressCharInsert();
        }

    }
}
