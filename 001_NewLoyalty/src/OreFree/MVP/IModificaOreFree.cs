/*
 * Edit screen contract. It applies a graphics model, shows an alert model, and goes back.
 */
using NewLoyalty.OreFree.MVP.Models;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.OreFree.MVP
{
    public interface IModificaOreFree:IBaseView
    {
        void ImpostaGrafica(ModelSetGraficaEditOreFree model);

        void Alert(AlertOreFree model);

        void BackPage();
    }
}
