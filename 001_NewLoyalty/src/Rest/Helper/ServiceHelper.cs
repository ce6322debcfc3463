/*
 * Static conversions from REST response models to app models. ParseStatoConti builds one Bolletta
 * per infoFattura of a StatoContiResponse, copying supply-level fields into each one. For
 * instalment documents it also attaches the matching repayment plan. ParseAndSaveGetPushList maps
 * each Notification to a PushNotificationModel, and the SetReadNotification overloads build
 * NotificationExtract entries marked as read. Conversion errors are logged and caught, never
 * rethrown.
 */
using System;
using NewLoyalty.Bollette.Model;
using NewLoyalty.OreFree.Utilities;
using System.Linq;
using NewLoyalty.Bollette.TopBollette.Model;
using System.Collections.Generic;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.Models.Rest;
using NewLoyalty.Helper;

namespace NewLoyalty.Rest.Helper
{
    public static class ServiceHelper
    {

        /// <summary>
        /// If anything throws, the exception is logged and the returned model has listaBollette and
        /// infoFornitura still unset, because both are assigned only after the loop completes.
        /// </summary>
        public static BolletteModel ParseStatoConti(StatoContiResponse response)
        {
            BolletteModel bolletteModel = new BolletteModel();
            var bollette = new List<Bolletta>();

            try
            {
                // A null infoFornitura or infoFattura throws here and ends in the catch below.
                foreach (var infoFattura in response.infoFornitura.infoFattura.ToList())
                {
                    // Supply-level values (NumFornitura, Commodity, statoPagamentoFattura) come
                    // from response.infoFornitura and are repeated on every bolletta; the rest are
                    // copied from the document.
                    var bolletta = new Bolletta
                    {
                        tipoDocumento = infoFattura.tipoDocumento,
                        numeroDocumento = infoFattura.numeroDocumento,
                        dataEmissione = infoFattura.dataEmissione,
                        dataScadenza = infoFattura.dataScadenza,
                        dataPagamento = infoFattura.dataPagamento,
                        numPianoRata = infoFattura.numPianoRata,
                        idModuloDiPagamentoRata = infoFattura.idModuloDiPagamentoRata,
                        note = infoFattura.note,
                        domiciliata = infoFattura.domiciliata,
                        codiceStato = infoFattura.codiceStato,
                        tipoFattura = infoFattura.tipoFattura,
                        importoResiduo = infoFattura.importoResiduo,
                        importoFattura = infoFattura.importoFattura,
                        statoFattura = infoFattura.statoFattura,
                        numeroPosizioneRata = infoFattura.numeroPosizioneRata,
                        numeroRatePagate = infoFattura.numeroRatePagate,
                        numeroRate = infoFattura.numeroRate,
                        EsistenzaSospensiveAttiveD = infoFattura.EsistenzaSospensiveAttiveD,
                        Esistenzadimostratopagamento = infoFattura.Esistenzadimostratopagamento,
                        importocanoneTV = infoFattura.importocanoneTV,
                        importoresiduocanoneTV = infoFattura.importoresiduocanoneTV,
                        isDetailCanoneTV = infoFattura.isDetailCanonteTv,
                        statoCanoneTV = infoFattura.statoCanoneTv,
                        NumFornitura = response.infoFornitura.codiceFornitura,
                        Commodity = response.infoFornitura.commodity,
                        statoPagamentoFattura = response.infoFornitura.statoPagamentoFornitura,
                        dettaglioStatoPagamento = infoFattura.dettaglioStatoPagamento,
                    };
                    // Overrides the copied flag: it stays true only when IsDetailCanoneTv() is
                    // true and IsRata() is false.
                    bolletta.isDetailCanoneTV = (bolletta.IsDetailCanoneTv() && !bolletta.IsRata());

                    // Overrides the copied state. Only the exact string "0" counts as paid;
                    // "0.00", an empty string or null all give "Non Pagata".
                    if (infoFattura.importoresiduocanoneTV == "0")
                    {
                        bolletta.statoCanoneTV = "Pagata";

                    }
                    else
                    {
                        bolletta.statoCanoneTV = "Non Pagata";
                    }


                    // Plans are looked up only for documents that are a rata or a rateizzata
                    // invoice. All other documents keep infoPianoRientro as set by the
                    // initializer.
                    if (bolletta.IsRata() || bolletta.IsFatturaRateizzata())
                    {

                        if (response.infoFornitura != null && response.infoFornitura.infoPianoRientro != null)
                        {

                            // The two plan identifiers are compared after RemoveLeadingZero and
                            // NumeroPianoRataWithoutZero normalise them, so their formatting can
                            // differ.
                            var infoPianoRientro =
                                response.infoFornitura.infoPianoRientro
                                .Where(q => 
                                       q.numeroPianoRataIdentificativ.RemoveLeadingZero().Equals(bolletta.NumeroPianoRataWithoutZero)
                                      ).ToList();

                            // An empty plan model is set first, so a matching document has a
                            // non-null plan even when no entry matches. With several matches, each
                            // pass overwrites it, so the last match is kept.
                            bolletta.infoPianoRientro = new InfoPianoRientroModel();
                            foreach (var infoP in infoPianoRientro)
                            {
                                var infoPianoRientroItem = new InfoPianoRientroModel
                                {
                                    numeroPianoRata = infoP.numeroPianoRata,
                                    numeroBusinessPartner = infoP.numeroBusinessPartner,
                                    numeroContoContrattuale = infoP.numeroContoContrattuale,
                                    numeroRate = infoP.numeroRate,
                                    importoTotalePiano = infoP.importoTotalePiano,
                                    numeroRatePagate = infoP.numeroRatePagate,
                                    dataInizioPianoRientro = infoP.dataInizioPianoRientro,
                                    numeroPianoRataIdentificativ = infoP.numeroPianoRataIdentificativ
                                };

                                // Instalments are sorted newest due date first, using
                                // DataFormatter.TryParse on dataScadenza. Each one also carries
                                // the parent bolletta's supply, commodity and document number.
                                infoPianoRientroItem.elencoRate =
                                    
                                    infoP.elencoRate.Select(x => new ElencoRate
                                    {
                                        numeroPianoRataIdentificativ = x.numeroPianoRataIdentificativ,
                                        numeroRataIdentificativoUnivoco = x.numeroRataIdentificativoUnivoco,
                                        idModuloPagamentoRata = x.idModuloPagamentoRata,
                                        dataScadenza = x.dataScadenza,
                                        importoSingolaRata = x.importoSingolaRata,
                                        importoResiduo = x.importoResiduo,
                                        note = x.note,
                                        numeroPianoRataIdExt = x.numeroPianoRataIdExt,
                                        tipologiaPianoRientro = x.tipologiaPianoRientro,
                                        numeroRate = infoP.numeroRate,
                                        dettaglioStatoPagamento = x.dettaglioStatoPagamento,
                                        codiceFornitura = bolletta?.NumFornitura, //Added for credit
                                        commodity = bolletta?.Commodity, //Added for Credit
                                        numeroDocumento = bolletta?.numeroDocumento //Added for credit
                                    }).ToList()
                                    .OrderByDescending(q => DataFormatter.TryParse(q.dataScadenza, "")).ToList();

                                // Plan invoices whose numeroDocumento begins with "8" are left out
                                // of the list.
                                infoPianoRientroItem.fatturePianoRientro =
                                    infoP.fatturePianoRientro.Where(fpr => !fpr.numeroDocumento.StartsWith("8"))
                                        .Select(x => new FatturePianoRientro
                                        {
                                            numeroDocumento = x.numeroDocumento,
                                            dataEmissione = x.dataEmissione,
                                            dataScadenza = x.dataScadenza,
                                            importoDellaFattura = x.importoDellaFattura,
                                            importoResiduo = x.importoResiduo
                                        }).ToList();

                                bolletta.infoPianoRientro = infoPianoRientroItem;

                            }


                        }
                    }

                    // Added whether or not a plan was found.
                    bollette.Add(bolletta);
                }

                bolletteModel.listaBollette = bollette;
                bolletteModel.infoFornitura = response.infoFornitura;
            }
            catch (Exception exception)
            {
                Utils.Logger.Log(exception.StackTrace);
            }

            return bolletteModel;
        }

        /// <summary>
        /// A one-to-one field copy that keeps the input order. If an exception occurs, including a
        /// null list, it is logged, and the items mapped so far are returned, so the result is
        /// never null.
        /// </summary>
        public static List<PushNotificationModel> ParseAndSaveGetPushList(List<Notification> notificationList)
        {
            var resultList = new List<PushNotificationModel>();
            try
            {
                foreach (var item in notificationList)
                {
                    PushNotificationModel pushModel = new PushNotificationModel
                    {
                        contoContrattuale = item.contoContrattuale,
                        descrizioneNotifica = item.descrizioneNotifica,
                        descrizioneOfferta = item.descrizioneOfferta,
                        codiceFornitura = item.codiceFornitura,
                        modContatto1 = item.modContatto1,
                        numeroDocumento = item.numeroDocumento,
                        tipoDocumento = item.tipoDocumento,
                        tipoNotifica = item.tipoNotifica,
                        titoloNotifica = item.titoloNotifica,
                        titoloOfferta = item.titoloOfferta,
                        urlImmagine = item.urlImmagine,
                        linkDinamico1 = item.linkDinamico1,
                        linkDinamico2 = item.linkDinamico2,
                        linkDinamico3 = item.linkDinamico3,
                        modContatto2 = item.modContatto2,
                        modContatto3 = item.modContatto3,
                        numeroTel1 = item.numeroTel1,
                        numeroTel2 = item.numeroTel2,
                        numeroTel3 = item.numeroTel3,
                        cdTreatment = item.cdTreatment,
                        codiceUnicaUnivoco = item.codiceUnicaUnivoco,
                        pushId = item.pushId,
                        title = item.title,
                        isRead = item.isRead,
                        dataInserimento = item.dataInserimento,
                        backgroundColor = item.backgroundColor,
                        titleTextColor = item.titleTextColor,
                        subtitleTextColor = item.subtitleTextColor,
                        descriptionTextColor = item.descriptionTextColor,
                    };
                        resultList.Add(pushModel);
                }
            }
            catch (Exception error)
            {
                Utils.Logger.LogToConsole("ParseAndSaveGetPushList-GetPushList-exc " + error.Message);
                Utils.Logger.Log(error);
            }

            return resultList;
        }

        /// <summary>
        /// IsRead is always 1, so every extract built here marks its notification as read.
        /// </summary>
        private static Models.Rest.NotificationExtract FillFromModel(PushNotificationModel model)
        {
            return new Models.Rest.NotificationExtract()
            {
                PushId = model.pushId,
                TipoNotifica = model.tipoNotifica,
                CdTreatment = model.cdTreatment,
                ModContatto1 = model.modContatto1,
                IsRead = 1
            };
        }

        /// <summary>
        /// Wraps a single model in a one-element list so it has the same shape as the list
        /// overload.
        /// </summary>
        public static List<NotificationExtract> SetReadNotification(PushNotificationModel model)
        {
            List<NotificationExtract> notifications = new List<NotificationExtract>();
            notifications.Add(ServiceHelper.FillFromModel(model));
            
            return notifications;

        }

        /// <summary>
        /// Keeps the input order; an empty input gives an empty list.
        /// </summary>
        public static List<NotificationExtract> SetReadNotification(List<PushNotificationModel> models)
        {
            List<NotificationExtract> notifications = new List<NotificationExtract>();

            foreach (var item in models)
            {
                notifications.Add(ServiceHelper.FillFromModel(item));
            }

            return notifications;

        }
    }
}
