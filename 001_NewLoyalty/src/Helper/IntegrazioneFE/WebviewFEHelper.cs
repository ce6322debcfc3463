using System;
using NewLoyalty.Models.Chat;
using NewLoyalty.Models.Eumetra;
using NewLoyalty.Models.Fibra;
using NewLoyalty.Models.IntegrazioneFE;
using NewLoyalty.Models.Merge;
using NewLoyalty.Utils;
using Newtonsoft.Json;

namespace NewLoyalty.Helper.IntegrazioneFE
{
    /// <summary>
    /// Reads the parameters the web front end sends to the app; a text that is not valid JSON
    /// is logged and gives null.
    /// </summary>
    public static class WebviewFEHelper
    {
        public static MergeJson MergeJsonToModel(string json) => ToModel<MergeJson>(json);

        public static ChatJson ChatJsonToModel(string json) => ToModel<ChatJson>(json);

        public static EumetraJson EumetraJsonToModel(string json) => ToModel<EumetraJson>(json);

        public static FibraJson FibraJsonToModel(string json) => ToModel<FibraJson>(json);

        public static ParametersFE JsonToModel(string json) => ToModel<ParametersFE>(json);

        private static T ToModel<T>(string json) where T : class
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return null;
            }
        }
    }
}
