// Stand-in for the social sign-in service (ConfigSocialLogin): the authorize page the app opens in
// its web view and the token call InteractorSocial makes with the code. The id_token it hands out is
// what v3/loginstrong accepts as oidcToken.
using System.Text.Json.Nodes;

namespace Backend
{
    public static class SignInEndpoints
    {
        public static void Map(WebApplication app, State state)
        {
            // ConfigSocialLogin.GetUrl: ?response_type=code&client_id=&scope=openid&redirect_uri=&fidp=<TypeSocial>.
            // Signs in the customer linked to that provider and goes back to redirect_uri with a code.
            app.MapGet("/oauth2/authorize", (HttpRequest request) =>
            {
                string redirectUri = request.Query["redirect_uri"];
                string provider = request.Query["fidp"];
                if (string.IsNullOrEmpty(redirectUri) || request.Query["response_type"] != "code")
                {
                    return Error("invalid_request");
                }
                var customer = state.Customers.FirstOrDefault(c => c.Social.Contains(provider));
                if (customer == null)
                {
                    return Results.Redirect(redirectUri + "?error=access_denied");
                }
                string code = State.NewTicket();
                state.Codes[code] = (customer, redirectUri);
                return Results.Redirect(redirectUri + "?code=" + code);
            });

            // InteractorSocial.StartRequest: form grant_type=authorization_code, code, redirect_uri; Authorization "Basic ...".
            app.MapPost("/oauth2/token", async (HttpRequest request) =>
            {
                if (!request.Headers.Authorization.ToString().StartsWith("Basic "))
                {
                    return Error("invalid_client", 401);
                }
                if (!request.HasFormContentType)
                {
                    return Error("invalid_request");
                }
                var form = await request.ReadFormAsync();
                if (form["grant_type"] != "authorization_code")
                {
                    return Error("unsupported_grant_type");
                }
                if (!state.Codes.Remove(form["code"].ToString(), out var grant) || grant.RedirectUri != form["redirect_uri"])
                {
                    return Error("invalid_grant");
                }
                long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                string idToken = State.Jwt(new JsonObject
                {
                    ["sub"] = grant.Customer.Email, ["given_name"] = grant.Customer.FirstName, ["family_name"] = grant.Customer.LastName,
                    ["iss"] = "sign-in-stand-in", ["iat"] = now, ["nbf"] = now, ["exp"] = now + 3600
                });
                state.IdTokens[idToken] = grant.Customer;
                return Results.Json(new { access_token = State.NewTicket(), refresh_token = State.NewTicket(), scope = "openid", id_token = idToken, token_type = "Bearer", expires_in = 3600 });
            });
        }

        static IResult Error(string error, int status = 400) => Results.Json(new { error }, statusCode: status);
    }
}
