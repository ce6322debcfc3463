/*
 * Declares the class GraficoOreFree, which has no members.
 */
using NewLoyalty.OreFree.Interactor;
using NewLoyalty.OreFree.MVP.Models;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Utils;

namespace NewLoyalty.OreFree.MVP
{
    public class GraficoOreFree
    {
    }
}
