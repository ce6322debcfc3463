/*
 * Reads the display settings for a consumption threshold from the app configuration's
 * consumiSubscriptionSoglia dictionary, keyed by the enum value's name such as SOGLIA_1.
 * GetStatoSoglia falls back to an empty ConsumiSubscription when the dictionary is null or has no
 * matching entry. GetConsumiSubscription copies only the label text, its colour and its alpha into
 * a new instance.
 */
using System;
using NewLoyalty.Managers;
using NewLoyalty.Forniture.Utility;

namespace NewLoyalty.Forniture.Service
{
	public class ConsumiSubscriptionService
	{
		public ConsumiSubscription GetConsumiSubscription(ConsumiSubscription.ConsumiSubscriptionType soglia){
			ConsumiSubscription consumiConf1 = GetStatoSoglia(soglia);		
			return new ConsumiSubscription(){labelConsumoTextColor = consumiConf1.labelConsumoTextColor, labelConsumoText=consumiConf1.labelConsumoText, labelConsumoTextColorAlpha=consumiConf1.labelConsumoTextColorAlpha};
		}
		public ConsumiSubscription GetStatoSoglia(Enum soglia){
			ConsumiSubscription tmp = new ConsumiSubscription ();
			if (SessionManager.Instance.AppConfig.app.subscription.consumiSubscriptionSoglia != null) 
				SessionManager.Instance.AppConfig.app.subscription.consumiSubscriptionSoglia.TryGetValue (soglia.ToString (), out tmp);
			if (tmp == null)
				tmp = new ConsumiSubscription ();
			return tmp;	
		}
	}
}
