/*
 * One entry of the support list, holding a title, a subtitle and its TypeSupporto value, all set
 * in the constructor.
 */
namespace NewLoyalty.Supporto
{
    public class SupportoItem
    {
        public string title { get; set; }
        public string subTitle { get; set; }
        public TypeSupporto type { get; set; }

        public SupportoItem(string title,string subTitle, TypeSupporto type)
        {
            this.title = title;
            this.subTitle = subTitle;
            this.type = type;    
        }
    }
}
