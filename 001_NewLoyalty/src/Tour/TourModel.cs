namespace NewLoyalty.Tour
{
    /// <summary>
    /// Modello che rappresenta ogni tappa del tour, solo due proprieta: titolo e descrizione
    /// </summary>
    public class TourModel
    {
        public string Title { get; set; }
        public string Description { get; set; }
    }
}
