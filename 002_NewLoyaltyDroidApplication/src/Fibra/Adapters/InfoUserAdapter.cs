/*
 * ContactInfo entries are shown as label-and-input rows, and each model's value is kept in step
 * with what the user types. UpdateAdapter stores the caller's list, and OnCreateViewHolder gives
 * each holder the listener. Each bind points the holder at one model, sets the keyboard type from
 * the model's type, and gives read-only rows a transparent background. Each text change writes the
 * full text into the bound model and then calls the listener, so GetList returns the current
 * values.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Fibra.leadACaldo;

namespace NewLoyalty.Droid.Application.Fibra.Adapters
{
    public class InfoUserAdapter : RecyclerView.Adapter
    {

        /// <summary>
        /// The caller's list, held by reference, so typed values land in the caller's own
        /// ContactInfo objects.
        /// </summary>
        private List<ContactInfo> contactInfoList;
        private CheckInfoUserAdapterListener listener;

        /// <summary>
        /// Holders copy the listener when they are created, so it must be set before rows appear.
        /// </summary>
        public void SetListener(CheckInfoUserAdapterListener listener)
        {
            this.listener = listener;
        }

        public InfoUserAdapter()
        {
            contactInfoList = new List<ContactInfo>();
        }

        public void UpdateAdapter(List<ContactInfo> contactInfoList)
        {
            // A null argument keeps the existing list and still triggers a full refresh.
            if (contactInfoList != null)
            {
                this.contactInfoList = contactInfoList;
            }
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as InfoUserViewHolder).Bind(contactInfoList[position]);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new InfoUserViewHolder(LayoutInflater.From(parent.Context).
                    Inflate(Resource.Layout.single_item_info_user, parent, false), listener);
        }

        public override int ItemCount => contactInfoList.Count;
        
        public List<ContactInfo> GetList()
        {
            return contactInfoList;
        }

        public ContactInfo GetElemFromPosition(int position)
        {
            return contactInfoList[position];
        }

        public class InfoUserViewHolder : RecyclerView.ViewHolder
        {
            private ContactInfo contactInfo;
            private TextView labelTv;
            private EditText infoEt;
            private CheckInfoUserAdapterListener listener;

            public InfoUserViewHolder(View itemView, CheckInfoUserAdapterListener listener) : base(itemView)
            {
                this.listener = listener;
                labelTv = itemView.FindViewById<TextView>(Resource.Id.label_tv);
                infoEt = itemView.FindViewById<EditText>(Resource.Id.info_et);
            }

            /// <summary>
            /// Each bind removes the TextChanged handler before setting Text and adds it back
            /// afterwards, so setting Text below does not fire it.
            /// </summary>
            public void Bind(ContactInfo contactInfo)
            {
                this.contactInfo = contactInfo;
                labelTv.Text = contactInfo.title;
                infoEt.Hint = contactInfo.hint;
                infoEt.TextChanged -= InfoEt_TextChanged;
                infoEt.Text = contactInfo.value;
                infoEt.Enabled = contactInfo.isEdit;
                // Only one handler is attached, and it writes to the model most recently stored
                // in the holder's contactInfo.
                infoEt.TextChanged += InfoEt_TextChanged;
                // Only mobile phone and email change the keyboard. For any other type, the field
                // keeps the input type it already had, from the layout or from an earlier bind of
                // this recycled holder.
                switch (contactInfo.type)
                {
                    case TypeInfoUserFibra.telefono_cellulare:
                        infoEt.InputType = Android.Text.InputTypes.ClassPhone;
                        break;
                    case TypeInfoUserFibra.email:
                        infoEt.InputType =
                            Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationEmailAddress;
                            break;
                }

                // The background is changed only when isEdit is false.
                if (!contactInfo.isEdit)
                {
                    infoEt.SetBackgroundResource(Android.Resource.Color.Transparent);
                }
            }

            private void InfoEt_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
            {
                // Stores the whole current text, not just the added character: typing "a" after
                // "abc" stores "abca".
                contactInfo.value = string.Concat(e.Text);
                listener?.OnUserCharInsert();
            }

        }

        /// <summary>
        /// Called after each text change in any row, without saying which row or value changed.
        /// </summary>
        public interface CheckInfoUserAdapterListener
        {
            void OnUserCharInsert();
        }

    }
}
