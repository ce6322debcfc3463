// Stand-in for the supplier's backend: the loyalty programme ("WOW!"): the programme's home (its header
// and tiles, the wallet tile with the member's points) and the enrolment, which makes an enrollable
// customer a member and gives the welcome coupon, whose points go to the balance.
using System.Globalization;
using System.Text.Json.Nodes;

namespace Backend
{
    public partial class Customer
    {
        /// <summary>
        /// The member's points balance and the coupons received ({title, value (points), currency,
        /// expiringDate dd/MM/yyyy}); the e-mail given at enrolment.
        /// </summary>
        public int Points { get; set; }
        public List<JsonObject> Coupons { get; set; } = new List<JsonObject>();
        public string LoyaltyEmail { get; set; }
    }

    public partial class State
    {
        /// <summary>
        /// The programme's home (title, cta, ctaLabel, ctaValue, tiles); a WALLET tile is shown to
        /// members only, filled with their balance.
        /// </summary>
        public JsonObject LoyaltyHome { get; set; }

        /// <summary>
        /// The welcome coupon of a new member: coupon {title, value, currency}, validDays, content.
        /// </summary>
        public JsonObject WelcomeCoupon { get; set; }
    }

    public static class LoyaltyEndpoints
    {
        public static void Map(WebApplication app, State state)
        {
            // BackgroundRequest.CallHpLoy (HomeLoyaltyRequest {appVer}): the membership as in the
            // visore and the programme's home for this customer.
            app.MapPost(Gateway.App("feintegration", "v1/gethploy"), (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                var home = state.LoyaltyHome.DeepClone().AsObject();
                var tiles = new JsonArray();
                foreach (var tile in home["tiles"]?.AsArray().Select(t => t.DeepClone().AsObject()) ?? Enumerable.Empty<JsonObject>())
                {
                    if (string.Equals((string)tile["category"], "WALLET", StringComparison.OrdinalIgnoreCase))
                    {
                        if (!customer.Loyalty)
                        {
                            continue;
                        }
                        Wallet(customer, tile);
                    }
                    tiles.Add(tile);
                }
                home["tiles"] = tiles;
                return Gateway.Ok(new JsonObject
                {
                    ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    ["member"] = customer.Loyalty ? "1" : customer.Enrollable ? "0" : "N",
                    ["entityList"] = home,
                    ["accountIdCrypt"] = State.Encrypt(customer.EvvanixId),
                    ["userUPNCrypt"] = State.Encrypt(customer.UserUPN)
                });
            });

            // InteractorCouponBenvenuto.LoyEnroll (LoyEnrollRequest {subscriptionEmail, acceptanceFlag}):
            // an enrollable customer who accepted the rules becomes a member with the welcome coupon.
            app.MapPost(Gateway.App("feintegration", "v1/loyenroll"), async (HttpRequest request) =>
            {
                var customer = Gateway.Session(request, state);
                if (customer == null)
                {
                    return Gateway.Expired();
                }
                var data = await Gateway.Data(request);
                string email = Gateway.Text(data, "subscriptionEmail");
                if (email == null)
                {
                    return Gateway.Missing("subscriptionEmail");
                }
                if (!System.Net.Mail.MailAddress.TryCreate(email, out _))
                {
                    return Gateway.Fail("1", "GEN02", "L'indirizzo email non è valido.");
                }
                if (!(data["acceptanceFlag"] is JsonValue flag && flag.TryGetValue(out bool accepted) && accepted))
                {
                    return Gateway.Fail("1", "LOY02", "Per iscriverti devi accettare il regolamento.");
                }
                if (customer.Loyalty)
                {
                    return Gateway.Fail("1", "LOY01", "Sei già iscritto al programma.");
                }
                if (!customer.Enrollable)
                {
                    return Gateway.Fail("1", "LOY03", "Le tue forniture non permettono l'iscrizione al programma.");
                }
                var coupon = state.WelcomeCoupon["coupon"].DeepClone().AsObject();
                coupon["expiringDate"] = DateTime.Today.AddDays((int)state.WelcomeCoupon["validDays"]).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                customer.Loyalty = true;
                customer.Enrollable = false;
                customer.LoyaltyEmail = email;
                customer.Points += int.Parse((string)coupon["value"], CultureInfo.InvariantCulture);
                customer.Coupons.Add(coupon);
                return Gateway.Ok(new JsonObject
                {
                    ["code"] = 0, ["message"] = "Iscrizione completata", ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    ["entityList"] = new JsonObject { ["coupon"] = coupon.DeepClone(), ["content"] = state.WelcomeCoupon["content"].DeepClone() }
                });
            });
        }

        /// <summary>
        /// The balance, and the points of the coupons that expire first (with the days left).
        /// </summary>
        static void Wallet(Customer customer, JsonObject tile)
        {
            var expiring = customer.Coupons
                .Select(c => (Date: DateTime.ParseExact((string)c["expiringDate"], "dd/MM/yyyy", CultureInfo.InvariantCulture), Points: int.Parse((string)c["value"], CultureInfo.InvariantCulture)))
                .Where(c => c.Date >= DateTime.Today).GroupBy(c => c.Date).OrderBy(g => g.Key).FirstOrDefault();
            tile["daysLeft"] = expiring == null ? "" : (expiring.Key - DateTime.Today).Days + " giorni";
            tile["wallet"] = new JsonObject
            {
                ["available"] = "Punti", ["availableValue"] = "<b>" + customer.Points + "</b>",
                ["expiring"] = "Punti", ["expiringValue"] = "<b>" + (expiring?.Sum(c => c.Points) ?? 0) + "</b>" + (expiring == null ? "" : " entro il " + expiring.Key.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture))
            };
        }
    }
}
