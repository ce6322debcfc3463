/*
 * Shows contacts and consents as a read-only list built from ContattiEConsensiPresenter's answer.
 * The presenter is made in OnCreate. OnViewCreated wires the back arrow and Modifica to OnClick
 * and calls OnViewReady, after which the presenter delivers the contact to GetContact and can ask
 * for the edit page through ModificaContatti. The list keeps a fixed order: landline, mobile and
 * e-mail, each followed by its marketing and third-party consents, and the profiling consent last.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Account.ContattiEConsensi;
using NewLoyalty.Account.ProfiloUnico;
using NewLoyalty.Droid.Application.Adapters;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility.Dispositive;
using NewLoyalty.Models.Dispositive;
using static NewLoyalty.Account.Model.GetContactResponse;

namespace NewLoyalty.Droid.Application.Home.Fragments
{
    /// <summary>
    /// Contacts and consents page of the Account tab: each contact with its marketing consents, and
    /// the profiling consent, as ContattiEConsensiPresenter reconciles them; "Modifica" opens the
    /// edit page in the dispositive web component.
    /// </summary>
    public class ContattiEConsensiFragment : BaseFragment, IContattiEConsensi, View.IOnClickListener
    {
        ContattiEConsensiPresenter presenter;
        RecyclerView contattiRv;

        public static ContattiEConsensiFragment CreateInstance()
        {
            return new ContattiEConsensiFragment { Arguments = new Bundle() };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            presenter = new ContattiEConsensiPresenter(this);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_contatti_consensi, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            view.FindViewById<TextView>(Resource.Id.toolbar_title_tv).Text = presenter.GetTitleSection();
            view.FindViewById<ImageView>(Resource.Id.back_button_iv).SetOnClickListener(this);
            view.FindViewById<Button>(Resource.Id.modifica_btn).SetOnClickListener(this);
            contattiRv = view.FindViewById<RecyclerView>(Resource.Id.contattiRv);
            contattiRv.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));
            presenter.OnViewReady();
        }

        public void OnClick(View v)
        {
            // Only two views are given this listener, so anything other than the back arrow is the
            // Modifica button.
            if (v.Id == Resource.Id.back_button_iv)
                ClosePage();
            else
                presenter.ModificaContatti();
        }

        public void Loader(bool isShow)
        {
            ((BaseActivity)Activity)?.Loader(isShow);
        }

        public void GetContact(Contact contatti)
        {
            // Ten rows in a fixed order; the same consent titles repeat under each contact.
            var rows = new List<ItemDatiProfiloUnico>
            {
                Row(ContattiEConsensiPresenter.tf, contatti.telefonoFisso, contatti),
                Row(ContattiEConsensiPresenter.cmarketingee, contatti.consensoFisso, contatti),
                Row(ContattiEConsensiPresenter.cmarket3, contatti.terziFisso, contatti),
                Row(ContattiEConsensiPresenter.tc, contatti.telefonoCellulare, contatti),
                Row(ContattiEConsensiPresenter.cmarketingee, contatti.consensoCellulare, contatti),
                Row(ContattiEConsensiPresenter.cmarket3, contatti.terziCellulare, contatti),
                Row(ContattiEConsensiPresenter.email, contatti.email, contatti),
                Row(ContattiEConsensiPresenter.cmarketingee, contatti.consensoEmail, contatti),
                Row(ContattiEConsensiPresenter.cmarket3, contatti.terziEmail, contatti),
                Row(ContattiEConsensiPresenter.cpd, contatti.consensoProfilazione, contatti)
            };
            // Posted on the UI thread so the call works even from off the UI thread. A detached
            // fragment, with a null Activity, shows nothing.
            Activity?.RunOnUiThread(() => contattiRv.SetAdapter(new ProfiloUnicoListAdapter(rows)));
        }

        private static ItemDatiProfiloUnico Row(string title, string value, Contact contatti)
        {
            // Every value passes through the contact's Clear before it is shown, and every row is
            // of type ROW.
            return new ItemDatiProfiloUnico(title, contatti.Clear(value), TipoRigaProfilo.ROW);
        }

        public void ModificaContatti(SalesForceContainer container)
        {
            // The edit page opens through the helper with the container the presenter built.
            HomeHelperDroid.OpenSalesForceWebView(Activity, container);
        }

        public void ClosePage()
        {
            // Also posted on the UI thread, and skipped when the fragment is detached.
            Activity?.RunOnUiThread(() => ((BaseActivity)Activity).BackStackFragment());
        }
    }
}
