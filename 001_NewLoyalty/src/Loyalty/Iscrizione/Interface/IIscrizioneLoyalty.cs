/*
 * Loyalty enrollment views. Step 1 goes to step 2, opens GoToScopriComeFunziona or exits. Step 2
 * validates the email, sets it, enables the entry button, opens the rules, dismisses the page, and
 * shows the welcome coupon from a LoyEnrollResponse.
 */
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Loyalty.Iscrizione.Interface
{
    /// <summary>
    /// Base of the enrollment views; the presenter casts it to the step it drives.
    /// </summary>
    public interface IIscrizioneLoyalty
    {
    }

    /// <summary>
    /// Unlike step 2, step 1 does not extend IBaseView.
    /// </summary>
    public interface IIscrizioneLoyaltyStep1 : IIscrizioneLoyalty
    {
        void GoToIscrizioneLoyaltyStep2();

        void GoToScopriComeFunziona(string url, string title, string color);

        void ExitPage();
    }

    public interface IIscrizioneLoyaltyStep2 : IIscrizioneLoyalty, IBaseView
    {
        void ErrorEmail(NewLoyalty.Login.ValidationField validation);

        void GoToCouponBenvenuto(NewLoyalty.Home.Rest.LoyEnrollResponse model);

        void DismissPage();

        void GoToRegolamento(string TitleRegolamento, string UrlRegolamento, string ButtonRegolamento);

        void EnableButtonEntra(bool enable);

        void SetEmail(string email);
    }
}
