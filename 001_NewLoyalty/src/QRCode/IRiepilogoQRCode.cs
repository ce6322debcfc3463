/*
 * Payment summary screen contract. The controller sets the title, subtitle and button text and a
 * key-value list, then passes a SiaPagamentiModel and an action either to payment or to an email
 * check.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Models.Sia;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.QRCode
{
    public interface IRiepilogoQRCode: IBaseView
    {
        void GoToPagamento(SiaPagamentiModel pagModel, Dispositive.ModPagamento.ActionPayment action);

        void ClosePage();

        void SetInfoPage(String title, String subTitle, String titleButton);

        void SetList(Dictionary<String, String> body);

        void CheckEmail(SiaPagamentiModel model, Dispositive.ModPagamento.ActionPayment action);
    }
}
