/*
 * Contract for an activity that receives JavaScript callbacks, with one method per payload type: a
 * front-end request, and merge, Fibra, chat and Eumetra responses.
 */
namespace NewLoyalty.Droid.Application.Extensions.IntegrazioneFE
{
    using NewLoyalty.Models.Chat;
    using NewLoyalty.Models.Eumetra;
    using NewLoyalty.Models.Fibra;
    using NewLoyalty.Models.IntegrazioneFE;
    using NewLoyalty.Models.Merge;

    public interface EEMWAActivityInterface
    {
        void OnCallBackJS(RequestFE requestFE);
        void OnCallBackJSMerge(MergeResponse requestFE);
        void OnCallBackJSFibra(FibraResponse requestFE);
        void OnCallBackJSChat(ChatResponse requestFE);
        void OnCallBackJSEumetra(EumetraResponse requestFE);
    }
}
