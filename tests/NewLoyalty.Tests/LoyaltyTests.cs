using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// The WOW! tab: an enrollable customer enrols (rules, welcome coupon) and becomes a member; a
    /// customer who may not enrol gets the notice.
    /// </summary>
    public class LoyaltyTests : IClassFixture<BackendProcess>
    {
        private readonly BackendProcess backend;

        public LoyaltyTests(BackendProcess backend) => this.backend = backend;

        [Fact]
        public void EnrollableCustomer_AcceptsTheRulesAndEnrols_ThenSeesTheCouponPointsInTheLoyaltyHome()
        {
            var app = new AppSession(backend.Url);
            // At the first log-in an enrollable customer is sent to the enrolment, the e-mail filled in.
            var enrol = HomeTests.LogIn(app, "anna.ferri@example.it", "Stella2024!");
            Assert.Contains("activity: IscrizioneLoyaltyStep2Activity", enrol);
            Assert.Contains("email_et: EditText \"anna.ferri@example.it\"", enrol);
            Assert.Contains("entra_bt: Button \"Entra\" disabled", enrol);

            // Leaving the rules without accepting leaves the consent unticked; accepting ticks it.
            Assert.Contains("activity: RegolamentoLoyaltyActivity", app.Run("tap regolamento_tv", "screen"));
            Assert.Contains("regolamento_cb: CheckBox unchecked", app.Run("back", "screen"));
            var accepted = app.Run("tap regolamento_tv", "tap cta_bt", "screen");
            Assert.Contains("regolamento_cb: CheckBox checked", accepted);
            Assert.Contains("entra_bt: Button \"Entra\"\n", accepted);
            Assert.Contains("entra_bt: Button \"Entra\" disabled", app.Run("type email_et anna.ferri@", "screen"));

            var coupon = app.Run("type email_et anna.ferri@example.it", "tap entra_bt", "screen");
            Assert.Contains("activity: CouponBenvenutoActivity", coupon);
            Assert.Contains("coupon_value_tv: TextView \"100 punti\"", coupon);
            Assert.True(backend.Logged("v1/loyenroll -> 200"));

            var home = app.Run("tap cta_bt", "screen");
            Assert.Contains("activity: HomeActivity", home);
            Assert.Contains("\"Il tuo saldo\"", home);
            Assert.Contains("\"Disponibili\" | \"100\"", home);
        }

        [Fact]
        public void CustomerWhoMayNotEnrol_GetsTheNoticeOnTheLoyaltyTab()
        {
            var app = new AppSession(backend.Url);
            HomeTests.LogIn(app, "giulia.bianchi@example.it", "Sole2024!",
                "type activity_strong_auth_client_number_et 320000002", "tap activity_strong_auth_accedi_btn");
            var tab = app.Run("tap view_tab_footer_positiveEnergyLl", "screen");
            Assert.Contains("nonIscrivibile_title_tv: TextView \"WOW! non è disponibile per te\"", tab);
            Assert.Contains("card_rv: RecyclerView 0 rows", tab);
            Assert.DoesNotContain("activity: IscrizioneLoyaltyStep2Activity", tab);

            // After a refresh of the tab, the notice's button still places one call.
            var call = app.Run("pull swipe_container", "tap nonIscrivibile_button_bt", "screen");
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(call, "intent: \"DIAL tel:"));
        }
    }
}
