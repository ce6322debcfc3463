/*
 * Pays bills and instalments end to end: a test logs a customer in, opens a bill or an instalment,
 * goes through the e-mail check to the gateway's checkout POST, then plays the gateway's return by
 * loading its page with 'page url'. OpenGateway takes the order number from the posted form, and
 * the test puts it back into the return URL, so the backend can tie the return to its order.
 * Outcomes are checked on screen, in the backend's log and, in several tests, in a new AppSession
 * on the same DataDir, so the new state has to survive a restart.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace NewLoyalty.Tests
{
    /// <summary>
    /// Bills, instalments and payments: a bill paid on the gateway's page, an instalment plan and
    /// one of its instalments, the gateway's back page, the direct debit from the payment-method
    /// landing, pay by QR code.
    /// </summary>
    public class PaymentTests : IClassFixture<BackendProcess>
    {
        /// <summary>
        /// The gateway's return page. Tests add esito, IDTRANS and NUMORD to it to play a completed
        /// payment.
        /// </summary>
        private const string Done = "https://www.utility.example/app/calldone.html";

        private readonly BackendProcess backend;

        public PaymentTests(BackendProcess backend)
        {
            this.backend = backend;
        }

        /// <summary>
        /// Logs in the customer whose supply has a bill to pay, then runs the given commands, such
        /// as the rows that open that bill.
        /// </summary>
        private AppSession Mario(params string[] then)
        {
            var app = new AppSession(backend.Url);
            HomeTests.LogIn(app, "mario.rossi@example.it", "Energia2024!", then);
            return app;
        }

        /// <summary>
        /// Logs in the customer with an instalment plan and a postal-slip payment method, then runs
        /// the given commands.
        /// </summary>
        private AppSession Carla(params string[] then)
        {
            var app = new AppSession(backend.Url);
            HomeTests.LogIn(app, "carla.bruno@example.it", "Rate2025!", then);
            return app;
        }

        /// <summary>
        /// Pay, confirm the e-mail: the gateway's page is loaded with the order; its number.
        /// </summary>
        private static string OpenGateway(AppSession app)
        {
            app.Run("tap info_generiche_paga_btn");
            // The e-mail confirmation opens with its field already filled. Only the field's
            // presence is checked here.
            Assert.Contains("check_email_pagamenti_email_et: EditText \"", app.Run("screen"));
            // The tap's own output is joined to what WaitFor returns, because the checkout POST
            // can show up after the tap has returned.
            var page = app.Run("tap check_email_pagamenti_continue_btn") + app.WaitFor("POST https://pagamenti.gateway.example/checkout");
            Assert.Contains("activity: SiaActivity", page);
            // Takes the word characters after NUMORD= from the posted form. If the pattern does
            // not match, the result is an empty string.
            return Regex.Match(page, "NUMORD=(\\w+)").Groups[1].Value;
        }

        [Fact]
        public void PayingABill_TheGatewaysReturnMarksItPaid_InTheDetailAndTheSupplysList()
        {
            // Opens the first supply, then the bill in row 1 of bolletteRv, which is the one still
            // to pay.
            var app = Mario("row fornitureRv 0", "row bolletteRv 1");
            var detail = app.WaitFor("info_generiche_paga_btn");
            Assert.Contains("info_generiche_numero_tv: TextView \"B25000155\"", detail);
            Assert.Contains("info_generiche_stato_tv: TextView \"Da pagare\"", detail);

            var order = OpenGateway(app);
            Assert.Contains("IMPORTO=7615", app.Run("screen"));
            // Plays the gateway's return with the captured order. The backend then logs that order
            // as paid.
            app.Run("page url " + Done + "?esito=00&IDTRANS=T1&NUMORD=" + order);
            Assert.Contains("title: TextView \"Pagamento effettuato\"", app.WaitFor("activity: ThankYouActivity"));
            Assert.True(backend.Logged("payment order " + order + " paid"));

            // firstButton leaves the thank-you page for the bill. Until the payment settles, the
            // bill shows In Pagamento and has no pay button, and the backend logs a deleteKey
            // call.
            var paying = app.Run("tap firstButton") + app.WaitFor("In Pagamento");
            Assert.Contains("info_generiche_stato_tv: TextView \"In Pagamento\"", paying);
            Assert.DoesNotContain("info_generiche_paga_btn", paying);
            Assert.True(backend.Logged("deleteKey -> 200"));

            // The restarted session reloads from the backend. The supply is regular again, and the
            // bill reads Pagata in the list and in its detail.
            var again = new AppSession(backend.Url, app.DataDir);
            Assert.Contains("row 0: \"Casa\" | \"regolare\"", again.WaitFor("fornitureRv"));
            again.Run("row fornitureRv 0");
            Assert.Contains("\"76,15 €\" | \"Scade il 26.05.2099\" | \"Pagata\"", again.WaitFor("Pagata"));
            again.Run("row bolletteRv 1");
            Assert.DoesNotContain("info_generiche_paga_btn", again.WaitFor("info_generiche_stato_tv: TextView \"Pagata\""));
        }

        [Fact]
        public void InstalmentBill_ShowsItsPlan_AndAnInstalmentPaidIsPaidInThePlan()
        {
            var app = Carla("row fornitureRv 0", "row bolletteRv 2", "row bolletteRv 3");
            // An instalment bill has no pay button. Its plan row leads to the instalments.
            var bill = app.WaitFor("piano_di_rateizione_rl");
            Assert.Contains("info_generiche_stato_tv: TextView \"Rateizzata\"", bill);
            Assert.DoesNotContain("info_generiche_paga_btn", bill);

            app.Run("tap piano_di_rateizione_rl");
            // Waiting for Rata 3 makes sure the whole plan has loaded before its rows are checked.
            var plan = app.WaitFor("Rata 3");
            Assert.Contains("dettaglio_bolletta_title_tv: TextView \"Piano di rateizzazione\"", plan);
            Assert.Contains("row 0: \"N. G25001601\" | \"180.00 €\"", plan);
            Assert.Contains("row 1: \"Rata 1\" | \"Scaduta il 30.04.2025\" | \"60.00 €\" | \"Pagata\"", plan);
            Assert.Contains("row 2: \"Rata 2\" | \"Scade il 31.05.2099\" | \"60.00 €\" | \"Da pagare\"", plan);

            // A second tap within a second of the previous one is dropped (ClickManager).
            app.Run("wait 1000", "row rate_rv 1");
            // Instalment 1 is already paid, so its detail has no pay button.
            var paid = app.WaitFor("dettaglio_rata_title_tv");
            Assert.Contains("info_generiche_stato_tv: TextView \"Pagata\"", paid);
            Assert.DoesNotContain("info_generiche_paga_btn", paid);
            app.Run("back");
            app.WaitFor("Rata 3");
            // Paced again, then row 2 opens instalment 2/3, the one still to pay.
            app.Run("wait 1000", "row rate_rv 2");
            Assert.Contains("info_generiche_numero_tv: TextView \"2/3\"", app.WaitFor("info_generiche_paga_btn"));
            var order = OpenGateway(app);
            // The order description names the instalment's own document, not the plan's number.
            Assert.Contains("DESCRORD=Pagamento+RT1601002", app.Run("screen"));
            app.Run("page url " + Done + "?esito=00&IDTRANS=T2&NUMORD=" + order);
            app.WaitFor("activity: ThankYouActivity");
            var paying = app.Run("tap firstButton") + app.WaitFor("In Pagamento");
            // Passing the output as the message shows the whole screen if the status is missing.
            Assert.True(paying.Contains("info_generiche_stato_tv: TextView \"In Pagamento\""), paying);
            // Back in the plan, instalment 2 now reads Pagata. The output of back and of the wait
            // are searched together.
            Assert.Contains("row 2: \"Rata 2\" | \"Scade il 31.05.2099\" | \"60.00 €\" | \"Pagata\"", app.Run("back") + app.WaitFor("Rata 3"));
        }

        [Fact]
        public void GatewaysBackPage_ClosesThePaymentAndTheBillStaysToPay()
        {
            var app = Carla("row fornitureRv 0", "row bolletteRv 1");
            Assert.Contains("info_generiche_numero_tv: TextView \"G25001655\"", app.WaitFor("info_generiche_paga_btn"));
            OpenGateway(app);
            // Loading the callback page instead of calldone plays the customer leaving the
            // gateway. The backend logs payDomWrong, and the app returns to a bill that is still
            // to pay.
            app.Run("page url https://www.utility.example/app/callback.html");
            var detail = app.WaitFor("info_generiche_paga_btn");
            Assert.Contains("info_generiche_stato_tv: TextView \"Da pagare\"", detail);
            Assert.True(backend.Logged("payDomWrong -> 200"));
        }

        [Fact]
        public void PaymentMethodLanding_CardDirectDebitOnTheGatewayBecomesTheSuppliesMethod()
        {
            // Row 1 of gestisciRv opens the payment-method landing, which shows the current
            // method.
            var app = Carla("row fornitureRv 0", "row gestisciRv 1");
            var landing = app.WaitFor("mod_pag_button2_btn");
            Assert.Contains("mod_pag_valore_tv: TextView \"Bollettino postale\"", landing);
            Assert.Contains("mod_pag_button2_btn: Button \"Addebito su carta di pagamento\"", landing);

            app.Run("tap mod_pag_button2_btn");
            var page = app.WaitFor("POST https://pagamenti.gateway.example/checkout");
            // The card debit posts a different form from a payment: TIPORICHIESTA=I, and an order
            // number beginning with DOMCC.
            Assert.Contains("TIPORICHIESTA=I", page);
            var order = Regex.Match(page, "NUMORD=(DOMCC\\w+)").Groups[1].Value;
            app.Run("page url " + Done + "?esito=00&IDTRANS=T3&NUMORD=" + order);
            Assert.Contains("title: TextView \"Addebito su carta attivato\"", app.WaitFor("activity: ThankYouActivity"));

            // After a restart, the supply's management list shows the card debit as its payment
            // method.
            var again = new AppSession(backend.Url, app.DataDir);
            again.WaitFor("fornitureRv");
            again.Run("row fornitureRv 0");
            Assert.Contains("row 1: \"Modalità di pagamento\" | \"Addebito su carta di credito\"", again.WaitFor("gestisciRv"));
        }

        [Fact]
        public void SubscriptionReceipt_OpensThePageMadeFromTheReceiptsData()
        {
            var app = new AppSession(backend.Url);
            HomeTests.LogIn(app, "giulia.bianchi@example.it", "Sole2024!", "type activity_strong_auth_client_number_et 320000002",
                "tap activity_strong_auth_accedi_btn", "row fornitureRv 0", "row bolletteRv 1");
            // For this customer, row 1 is a subscription receipt, labelled N. Ricevuta instead of
            // a bill number.
            Assert.Contains("info_generiche_numero_label_tv: TextView \"N. Ricevuta\"", app.WaitFor("dettaglioRicevutaRl"));
            app.Run("tap dettaglioRicevutaRl");
            // The receipt opens as a base64 data URL. The test decodes it as UTF-8 and looks for
            // the receipt number in the HTML.
            var page = Regex.Match(app.WaitFor("activity: WebViewFEActivity"), "data:text/html;charset=utf-8;base64,(\\S+)").Groups[1].Value;
            Assert.Contains("Ricevuta n. S25000201", System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(page)));
        }

        [Fact]
        public void QrCodes_APayableBillReachesItsSummary_UnknownOrWrongAmountIsRefused()
        {
            // Reaches the QR payment from Novità row 4. The history is empty for this customer.
            var app = Mario("tap view_tab_footer_novitaLl", "row novita_rv 4", "tap paga_qr_storico_tv");
            Assert.Contains("non risultano bollette pagate tramite la funzionalità di qr-code", app.WaitFor("storico_qr_msg_tv"));

            app.Run("back", "tap paga_qr_scan_btn");
            Assert.Contains("dialog: \"Inquadra il QR code\"", app.Run("screen"));
            // The scan command hands a code to the scanner. This first code is refused because its
            // document cannot be fetched.
            app.Run("scan ?8088888000004000000000X99999999004580");
            Assert.Contains("Non è stato possibile recuperare il documento da pagare", app.WaitFor("dialog:"));
            app.Run("tap ok", "tap paga_qr_scan_btn", "scan ?8088888000004000000000G25001655001000");
            Assert.Contains("L'importo della bolletta è errato", app.WaitFor("dialog:"));

            // The same code behind a URL prefix reaches the summary, with the customer number and
            // the amount to pay.
            app.Run("tap ok", "tap paga_qr_scan_btn", "scan https://qr.example/?8088888000004000000000G25001655004580");
            var summary = app.WaitFor("riepilogo_qr_paga_btn");
            Assert.Contains("row 0: \"Numero Cliente\" | \"360001601\"", summary);
            Assert.Contains("row 3: \"Importo da pagare\" | \"45,80 €\"", summary);
            app.Run("tap riepilogo_qr_paga_btn", "tap check_email_pagamenti_continue_btn");
            // Paying from the summary goes through the same e-mail step to the checkout, whose
            // description names the bill.
            Assert.Contains("DESCRORD=Pagamento+G25001655", app.WaitFor("POST https://pagamenti.gateway.example/checkout"));
        }
    }
}
