/*
 * Presenter for an extraordinary-maintenance page. OnViewReady loads a Functionality record by the
 * lowercased key "manutenzionestraordinaria" and hands its title, body, footer and image URL to
 * the view. Tapping the footer appends that record's eventID to a JSON list in shared settings and
 * closes the page. Close and back set a session flag instead. OnViewReady must run before
 * TapFooter, because TapFooter reads the record loaded there.
 */
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface;
using NewLoyalty.Managers;
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.OreFree.Utilities;

namespace NewLoyalty.Subscription.Disservice
{
    public class DisservicePresenter
    {
        private readonly IDisservice Iview;
        /// <summary>
        /// Set only in OnViewReady and read by TapFooter.
        /// </summary>
        Functionality material;
        public DisservicePresenter(IDisservice Iview)
        {
            this.Iview = Iview;
        }

        public void OnViewReady()
        {
            material = Functionality.DisserviceRecoveryObj("manutenzioneStraordinaria".ToLower());
            Iview.CreatePage(material.titleMessage, material.bodyMessage, material.footerMessage, material.urlImgMessage);
        }

        public void TapFooter()
        {
            ISharedSettingsManager settings = ServiceBoot.Instance.GetShareSettings;
            // The stored value is a JSON string array. When nothing is stored, deserialization
            // yields null, and the next step starts an empty list.
            List<String> list = JsonConvert.DeserializeObject<List<string>>(settings.GetString("manutenzioneStraordinaria", true));
            if (list == null)
                list = new List<string>();
            // No duplicate check is made, so repeated taps for the same event append its ID again.
            list.Add(material.eventID);

            string str = JsonConvert.SerializeObject(list);

            settings.Set("manutenzioneStraordinaria", str, true);

            Iview.ClosePage();
        }

        public void TapClose()
        {
            // TapClose and OnBackPressed both set this flag; only TapClose also closes the view.
            SessionManager.Instance.closeManutenzioneStraordinaria = true;
            Iview.ClosePage();
        }

        public void OnBackPressed()
        {
            SessionManager.Instance.closeManutenzioneStraordinaria = true;
        }
    }
}
