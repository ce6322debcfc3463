/*
 * Declares ModelConsumo, whose two constructors, including the one taking a DailyConsumption row,
 * set no state.
 */
using static NewLoyalty.Forniture.Model.CardResponse;

namespace NewLoyalty.OreFree.MVP.Models
{
    public class ModelConsumo
    {
        public ModelConsumo()
        {
        }

        public ModelConsumo(DailyConsumption rowData)
        {

        }

    }
}
