/*
 * Drives the app against a test backend to check the fibre offer: the coverage check of an
 * address, the call-back lead, the fibre page for the supplies, and the assistance request. The
 * offer tests all start from Mario, logged in and sent to the offer by a FIBRA deep link.
 * CheckCoverage then fills the town, street and number from the backend's suggestions. The lead
 * and assistance forms are checked by the line the backend logs for them, so those assertions
 * depend on the exact field order of that line.
 */
using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// Fibre (the offer, the coverage check of an address, the call-back lead, the fibre page for the
    /// customer's supplies) and the assistance request for a new supply.
    /// </summary>
    public class FibreTests : IClassFixture<BackendProcess>
    {
        /// <summary>
        /// One backend process, from the xUnit class fixture, serves every test in this class.
        /// </summary>
        private readonly BackendProcess backend;

        public FibreTests(BackendProcess backend)
        {
            this.backend = backend;
        }

        /// <summary>
        /// Mario, logged in, opens a link to the fibre offer (as the fibre card or a notification does).
        /// </summary>
        private AppSession FibreOffer()
        {
            var app = new AppSession(backend.Url);
            HomeTests.LogIn(app, "mario.rossi@example.it", "Energia2024!", "open HomeActivity PUTEXTRA_DEEPLINK_TYPE=FIBRA");
            return app;
        }

        /// <summary>
        /// The coverage check of a house number in Roma, street and number picked from what the backend suggests.
        /// </summary>
        private static string CheckCoverage(AppSession app, string street, string number)
        {
            Assert.Contains("activity: OffertaFibraActivity", app.Run("screen"));
            // Each field takes a typed prefix and then its first suggestion row, so the street
            // used is whatever the backend lists first; "via r" gives Via Roma, as the callers'
            // assertions show.
            return app.Run("tap offertaIndirizzoBtn", "type comuniAutoCompleteTextView rom", "row comuniAutoCompleteTextView 0",
                "type indirizzoAutoCompleteTextView " + street, "row indirizzoAutoCompleteTextView 0",
                "type numeracivicaAutoCompleteTextView " + number, "row numeracivicaAutoCompleteTextView 0", "tap ctaBtn", "screen");
        }

        [Fact]
        public void CoveredAddressLeadsToTheLead_WhichIsSentOnlyWithAValidPhone()
        {
            var app = FibreOffer();
            Assert.Contains("activity: ConfirmOreFreeActivity", CheckCoverage(app, "via r", "10"));
            // Going back from the coverage answer opens the lead form. The field at index 2, the
            // phone, is given text that is not a phone number.
            var lead = app.Run("back", "type info_et@2 12ab", "tap accettoRb", "tap consensoCb", "screen");
            Assert.Contains("row 0: \"Nome*\" | \"Mario\"", lead);
            Assert.Contains("titleTv: TextView \"Richiedi la fibra\"", lead);
            Assert.Contains("ctaBtn: Button \"Invia\" disabled", lead);
            // While the button is disabled the tap itself is reported as refused, so no lead goes
            // out.
            Assert.Contains("is disabled", app.Run("tap ctaBtn"));

            var thanks = app.Run("type info_et@2 +393471234567", "tap ctaBtn", "screen");
            Assert.Contains("Un nostro operatore ti contatterà a breve per l'attivazione.", thanks);
            // The logged lead holds the phone as typed, the customer's name and surname, and the
            // town, street and number from the coverage check; the next line checks that the
            // refused text never got through.
            Assert.True(backend.Logged("NumeroTelefono = +393471234567, Nome = Mario, Cognome = Rossi, Url = adobe_app_fibra, DescrizioneOfferta = adobe_app_fibra, FlagFibra = Y, Comune = Roma, Indirizzo = Via Roma, Civico = 10"));
            Assert.False(backend.Logged("NumeroTelefono = 12ab"));
            Assert.Contains("activity: HomeActivity", app.Run("tap firstButton", "screen"));
        }

        [Fact]
        public void UncoveredOrMissingAddressAsksForTheCoverageRequest()
        {
            var app = FibreOffer();
            var uncovered = CheckCoverage(app, "via r", "12");
            Assert.Contains("titleTv: TextView \"Indirizzo non ancora coperto\"", uncovered);
            Assert.Contains("La fibra non arriva ancora in Via Roma 12", uncovered);
            Assert.DoesNotContain("domicilioRv", uncovered);

            // Back returns to the offer page, whose link for an address not in the suggestions
            // opens the not-found form with three rows.
            var missing = app.Run("back", "wait 1000", "tap trovaIndirizzoTv", "screen");
            Assert.Contains("titleTv: TextView \"Indirizzo non trovato\"", missing);
            Assert.Contains("domicilioRv: RecyclerView 3 rows", missing);
        }

        [Fact]
        public void FibreForTheSuppliesOpensTheFibrePageWithItsToken()
        {
            var app = FibreOffer();
            var page = app.Run("tap offertaFornitureBtn", "screen");
            Assert.Contains("web_view_fe_title_tv: TextView \"Attiva la fibra\"", page);
            // The fibre page's address carries the customer's UPN, and opening it made a
            // generaToken call that returned 200.
            Assert.Contains("upnApp=UPN-0001", page);
            Assert.True(backend.Logged("generaToken -> 200"));

            // The page's startProcess call through the EEMWA bridge is answered with a
            // configProcess request carrying the account id EVX-0001.
            var config = app.Run("page js EEMWA.callBackJSFibra {\"REQUEST_ACTION\":\"startProcess\"}", "screen");
            Assert.Contains("\"ID_ACCOUNT\":\"EVX-0001\",\"REQUEST_ACTION\":\"configProcess\"", config);
        }

        [Fact]
        public void AssistanceRequestReachesTheBackendWithTheCustomersData()
        {
            var app = new AppSession(backend.Url);
            var form = HomeTests.LogIn(app, "mario.rossi@example.it", "Energia2024!", "open HomeActivity PUTEXTRA_DEEPLINK_TYPE=ASSISTENZA", "type assistenza_row_value_et@2 33312",
                "tap assistenza_accetta_cb", "screen");
            Assert.Contains("row 0: \"Nome*\" | \"Mario\"", form);
            // A five-digit number keeps Prosegui disabled even with the consent ticked.
            Assert.Contains("assistenza_prosegui_btn: Button \"Prosegui\" disabled", form);

            // Row 2 of the prefix list puts 0041 in front of the number, as the logged
            // NumeroTelefono shows: 0041 followed by 3331234567.
            var thanks = app.Run("tap assistenza_row_prefix_tv", "row assistenza_prefix_lv 2", "type assistenza_row_value_et@2 3331234567",
                "tap assistenza_prosegui_btn", "screen");
            Assert.Contains("Un nostro operatore ti contatterà a breve.", thanks);
            Assert.True(backend.Logged("NumeroTelefono = 00413331234567, Nome = Mario, Cognome = Rossi, Url = app_forniture"));
        }
    }
}
