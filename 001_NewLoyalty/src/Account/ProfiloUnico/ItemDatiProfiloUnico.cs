/*
 * Plain data holder for one row of the unique-profile screen: a title, a description and the row
 * type.
 */
namespace NewLoyalty.Account.ProfiloUnico
{
    public class ItemDatiProfiloUnico
    {
        public string title{ get; set; }
        public string description{ get; set; }
        public TipoRigaProfilo tipo {get;set;}

        public ItemDatiProfiloUnico (string title, string description, TipoRigaProfilo tipo)
        {
            this.title = title;
            this.description = description;
            this.tipo = tipo;
        }

    }
}
