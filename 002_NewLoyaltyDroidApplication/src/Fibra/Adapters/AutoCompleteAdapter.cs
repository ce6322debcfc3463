/*
 * Three list adapters back the selection lists for comuni, streets and house numbers, and each
 * narrows its Java list as the user types. Each adapter keeps the list it was given and draws an
 * item into the dialog_select_item layout. Each also offers a nested filter that it creates the
 * first time it is asked. The filter holds the list it saw at that moment and keeps the items
 * whose description field contains the typed text, ignoring case. When there are matches, it swaps
 * the adapter's items for them and notifies the view. The three classes are built the same way and
 * differ only in item type and in the field they match.
 */
using System.Collections.Generic;
using AndroidX.AppCompat.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using Java.Interop;
using Java.Util;
using Java.Lang;
using Java.Nio;
using NewLoyalty.Droid.Application.Fibra.Models;
using NewLoyalty.Fibra.leadACaldo;

namespace NewLoyalty.Droid.Application.Fibra.Adapters
{


    /// <summary>
    /// Adapter over ComuneFibraAndroid items. Every read casts the element to that type, so a list
    /// element of any other type throws when a row is read.
    /// </summary>
    public class ComuniAdapter : BaseAdapter<string>, IFilterable
    {
        /// <summary>
        /// Created on the first read of Filter and reused after that.
        /// </summary>
        ArrayFilterr filterr = null;
        /// <summary>
        /// The caller's Java list, held by reference and not copied. After a filter publishes
        /// matches, this field points to the filter's result list instead.
        /// </summary>
        IList items = null;
        AppCompatActivity context = null;

        public ComuniAdapter(AppCompatActivity context, IList items) : base()
        {
            this.context = context;
            this.items = items;
        }
        public void Clear ()
        {
            // Empties the list that items currently refers to and sends no change notification.
            // That is the caller's list until a filter result replaces it.
            items.Clear();
        }

        public void Add(ComuneFibraAndroid item)
        {
            // Appends to the current list without notifying the view. The as-cast passes the item
            // on as a Java object.
            items.Add(item as Java.Lang.Object);
        }

        public override long GetItemId(int position)
        {
            // Ids are positions, so the same id names a different comune once the list is
            // filtered.
            return position;
        }
        public override string this[int position]
        {
            // Gives only the comune description, while GetView shows comune, provincia and
            // regione.
            get { return ((ComuneFibraAndroid)items.Get(position)).descComune; }
        }

        public ComuneFibraAndroid GetElem(int position)
        {
            return ((ComuneFibraAndroid)items.Get(position));
        }

        public override int Count
        {
            get
            {
                return items.Size();
            }
        }

        /// <summary>
        /// Searches OriginalData and hands the matches back to SAdapter. Android runs
        /// PerformFiltering on a worker thread and PublishResults on the UI thread.
        /// </summary>
        public class ArrayFilterr : Android.Widget.Filter
        {
            public IList OriginalData { get; set; }
            public ComuniAdapter SAdapter { get; set; }

            protected override FilterResults PerformFiltering(ICharSequence constraint)
            {
                FilterResults results = new FilterResults();
                // A null or empty constraint returns the original list object itself, so clearing
                // the text brings back every entry.
                if (constraint == null || constraint.Length() == 0)
                {
                    results.Values = (Java.Lang.Object)OriginalData;
                    results.Count = OriginalData.Size();
                }
                else
                {
                    // Matches go into a new list and OriginalData is left unchanged. For example,
                    // typing "mil" becomes "MIL", which is found in "MILANO", so the comune Milano
                    // is kept.
                    IList nList = new LinkedList();
                    for (int i = 0; i < OriginalData.Size(); i++)
                    {
                        // The match is a substring test, not a prefix test: "ano" also keeps
                        // Milano.
                        if (((ComuneFibraAndroid)OriginalData.Get(i)).descComune.ToUpperInvariant().Contains(constraint.ToString().ToUpperInvariant()))
                            nList.Add((ComuneFibraAndroid)OriginalData.Get(i));
                    }
                    results.Values = (Java.Lang.Object)nList;
                    results.Count = nList.Size();

                }
                return results;
            }

            protected override void PublishResults(ICharSequence constraint, FilterResults results)
            {
                // With no matches, the adapter keeps its previous items and only tells the view
                // that the data is invalid.
                if (results.Count == 0)
                    SAdapter.NotifyDataSetInvalidated();
                else
                {
                    // Replaces the adapter's list with the result list. OriginalData is untouched,
                    // so later filters still search the full set.
                    SAdapter.items = (IList)results.Values;
                    SAdapter.NotifyDataSetChanged();
                }
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Reads from the current list, which is the filtered one after a filter has published.
            var item = ((ComuneFibraAndroid)items.Get(position));
            View view = convertView;
            if (view == null) // no view to re-use, create new
                view = context.LayoutInflater.Inflate(Resource.Layout.dialog_select_item, null);
            // Joins three fields with ", ", so a row shows, for example, "Milano, MI, Lombardia".
            view.FindViewById<TextView>(Resource.Id.text_tv).Text = item.descComune + ", " + item.descProvincia + ", " + item.descRegione;
            return view;
        }

        /// <summary>
        /// Builds the filter once and ties it to the list held at that moment. A later replacement
        /// of items does not change what the filter searches.
        /// </summary>
        public Android.Widget.Filter Filter
        {
            get
            {
                if (filterr == null)
                {
                    filterr = new ArrayFilterr();
                    filterr.OriginalData = items;
                    filterr.SAdapter = this;
                }
                return filterr;
            }
        }
    }
    /// <summary>
    /// Same structure as ComuniAdapter, over IndirizzoFibraAndroid items, matching and showing
    /// descStrada.
    /// </summary>
    public class IndirizziAdapter : BaseAdapter<string>, IFilterable
    {
        /// <summary>
        /// Created on the first read of Filter and reused after that.
        /// </summary>
        ArrayFilterr filterr = null;
        IList items = null;
        AppCompatActivity context = null;

        public IndirizziAdapter(AppCompatActivity context, IList items) : base()
        {
            this.context = context;
            this.items = items;
        }
        public void Clear()
        {
            items.Clear();
        }

        public void Add(IndirizzoFibraAndroid item)
        {
            items.Add(item as Java.Lang.Object);
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        public override string this[int position]
        {
            get { return ((IndirizzoFibraAndroid)items.Get(position)).descStrada; }
        }

        public IndirizzoFibraAndroid GetElem(int position)
        {
            return ((IndirizzoFibraAndroid)items.Get(position));
        }

        public override int Count
        {
            get
            {
                return items.Size();
            }
        }

        public class ArrayFilterr : Android.Widget.Filter
        {
            public IList OriginalData { get; set; }
            public IndirizziAdapter SAdapter { get; set; }

            protected override FilterResults PerformFiltering(ICharSequence constraint)
            {
                FilterResults results = new FilterResults();
                if (constraint == null || constraint.Length() == 0)
                {
                    results.Values = (Java.Lang.Object)OriginalData;
                    results.Count = OriginalData.Size();
                }
                else
                {
                    // Substring match on descStrada, ignoring case. For example, "roma" becomes
                    // "ROMA" and keeps "VIA ROMA".
                    IList nList = new LinkedList();
                    for (int i = 0; i < OriginalData.Size(); i++)
                    {
                        if (((IndirizzoFibraAndroid)OriginalData.Get(i)).descStrada.ToUpperInvariant().Contains(constraint.ToString().ToUpperInvariant()))
                            nList.Add((IndirizzoFibraAndroid)OriginalData.Get(i));
                    }
                    results.Values = (Java.Lang.Object)nList;
                    results.Count = nList.Size();

                }
                return results;
            }

            protected override void PublishResults(ICharSequence constraint, FilterResults results)
            {
                // As with the comuni, an empty result leaves the previous list in place.
                if (results.Count == 0)
                    SAdapter.NotifyDataSetInvalidated();
                else
                {
                    SAdapter.items = (IList)results.Values;
                    SAdapter.NotifyDataSetChanged();
                }
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = ((IndirizzoFibraAndroid)items.Get(position));
            View view = convertView;
            if (view == null) // no view to re-use, create new
                view = context.LayoutInflater.Inflate(Resource.Layout.dialog_select_item, null);
            // Shows only the street description, unlike the comune rows.
            view.FindViewById<TextView>(Resource.Id.text_tv).Text = item.descStrada;
            return view;
        }

        public Android.Widget.Filter Filter
        {
            get
            {
                if (filterr == null)
                {
                    filterr = new ArrayFilterr();
                    // Fixes the search set to the list held on the first read of Filter.
                    filterr.OriginalData = items;
                    filterr.SAdapter = this;
                }
                return filterr;
            }
        }
    }
    /// <summary>
    /// Same structure again, over NumeroCivicoFibraAndroid items, matching and showing descCivico.
    /// </summary>
    public class NumeriCiviciAdapter : BaseAdapter<string>, IFilterable
    {
        ArrayFilterr filterr = null;
        IList items = null;
        AppCompatActivity context = null;

        public NumeriCiviciAdapter(AppCompatActivity context, IList items) : base()
        {
            this.context = context;
            this.items = items;
        }
        public void Clear()
        {
            items.Clear();
        }

        public void Add(NumeroCivicoFibraAndroid item)
        {
            items.Add(item as Java.Lang.Object);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override string this[int position]
        {
            get { return ((NumeroCivicoFibraAndroid)items.Get(position)).descCivico; }
        }

        public NumeroCivicoFibraAndroid GetElem(int position)
        {
            return ((NumeroCivicoFibraAndroid)items.Get(position));
        }

        public override int Count
        {
            get
            {
                return items.Size();
            }
        }

        public class ArrayFilterr : Android.Widget.Filter
        {
            public IList OriginalData { get; set; }
            public NumeriCiviciAdapter SAdapter { get; set; }

            protected override FilterResults PerformFiltering(ICharSequence constraint)
            {
                FilterResults results = new FilterResults();
                if (constraint == null || constraint.Length() == 0)
                {
                    results.Values = (Java.Lang.Object)OriginalData;
                    results.Count = OriginalData.Size();
                }
                else
                {
                    IList nList = new LinkedList();
                    for (int i = 0; i < OriginalData.Size(); i++)
                    {
                        // Contains rather than prefix match, so typing "1" keeps civic numbers
                        // such as "1", "10" and "21".
                        if (((NumeroCivicoFibraAndroid)OriginalData.Get(i)).descCivico.ToUpperInvariant().Contains(constraint.ToString().ToUpperInvariant()))
                            nList.Add((NumeroCivicoFibraAndroid)OriginalData.Get(i));
                    }
                    results.Values = (Java.Lang.Object)nList;
                    results.Count = nList.Size();

                }
                return results;
            }

            protected override void PublishResults(ICharSequence constraint, FilterResults results)
            {
                if (results.Count == 0)
                    SAdapter.NotifyDataSetInvalidated();
                else
                {
                    // Later reads of Count, the indexer and GetView use this result list.
                    SAdapter.items = (IList)results.Values;
                    SAdapter.NotifyDataSetChanged();
                }
            }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = ((NumeroCivicoFibraAndroid)items.Get(position));
            View view = convertView;
            if (view == null) // no view to re-use, create new
                view = context.LayoutInflater.Inflate(Resource.Layout.dialog_select_item, null);
            // Shows only descCivico.
            view.FindViewById<TextView>(Resource.Id.text_tv).Text = item.descCivico;
            return view;
        }

        public Android.Widget.Filter Filter
        {
            get
            {
                if (filterr == null)
                {
                    filterr = new ArrayFilterr();
                    // The filter searches the list that items held on the first read of Filter.
                    filterr.OriginalData = items;
                    filterr.SAdapter = this;
                }
                return filterr;
            }
        }
    }
}
