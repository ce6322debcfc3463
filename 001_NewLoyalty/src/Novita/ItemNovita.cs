/*
 * Holds a news item's type and description, and at construction asks the app config whether that
 * description is visible under the QR-code key.
 */
namespace NewLoyalty.Novita
{
    public class ItemNovita
    {
        public TypeNovita type { get; set; }
        public string desc { get; set; }
        public bool novita { get; set; }

        public ItemNovita(TypeNovita type, string desc)
        {
            this.type = type;
            this.desc = desc;
            novita = NewLoyalty.Models.AppConfig.Novita.IsVisibleNovita(NewLoyalty.Models.AppConfig.Novita.KeyQrcode, desc);
        }
    }
}
