/*
 * Every value is a "#RRGGBB" string of six hex digits with no alpha part. Several names share one
 * value but are separate constants, so editing one leaves the others unchanged.
 */
namespace NewLoyalty.Helper
{
    /// <summary>
    /// The app's palette, as hex strings for the platform to parse.
    /// </summary>
    public static class ColorApp
    {
        /// <summary>
        /// Being const, each value is copied into the code that uses it when that code is compiled,
        /// so a change here needs those callers rebuilt.
        /// </summary>
        public const string MAGENTA = "#D3135A";
        public const string MAGENTA_DARK = "#A50E46";
        public const string WHITE = "#FFFFFF";
        public const string BLACK = "#000000";
        public const string ORANGE_DARK = "#F07D00";
        public const string ORANGE_LIGHT = "#FDB913";
        public const string RED_DARK = "#FA1D1D";
        public const string RED_LIGHT = "#FF8A8A";
        public const string GREEN = "#4BB250";
        public const string YELLOW = "#FFD500";
        public const string GRAY_DARK = "#7F7F7F";
        public const string GRAY_LIGHT = "#DDDDDD";
        public const string LINE_GRAY_LIGHT = "#EEEEEE";
        public const string COLOR_BANNER_EVVANIX_X = "#41B9E6";
        public const string BLUE_BACKGROUND_GRAFICO_DEFAULT = "#CDE9F7";
        public const string BLUE_BACKGROUND_GRAFICO_SELECT = "#41B9E6";
        public const string BLUE_BACKGROUND_GRAFICO_UNCHECKED = "#E6F5FC";
        public const string GREEN_BACKGROUND_GRAFICO_DEFAULT = "#CCEBCE";
        public const string GREEN_BACKGROUND_GRAFICO_SELECT = "#54BD5A";
        public const string GREEN_BACKGROUND_GRAFICO_UNCHECKED = "#E8F6E9";
        /// <summary>
        /// Same value as GREEN_BACKGROUND_GRAFICO_SELECT.
        /// </summary>
        public const string GREEN_PROGRESS_EBOX = "#54BD5A";
        /// <summary>
        /// Same value as MAGENTA, kept under its own name.
        /// </summary>
        public const string COLOR_TEXT_GRAFICO_ORE_FREE = "#D3135A";
        public const string LOAD_BG_LBL_ORE_FREE = "#F2F2F2";
        public const string ZERO_LINE_GRAFICO = "#CCCCCC";
        /// <summary>
        /// Same value as ORANGE_LIGHT; COMMODITY_GAS below repeats COLOR_BANNER_EVVANIX_X and
        /// BLUE_BACKGROUND_GRAFICO_SELECT.
        /// </summary>
        public const string COMMODITY_LUCE = "#FDB913";
        public const string COMMODITY_GAS = "#41B9E6";
        /// <summary>
        /// The four bill archive colours repeat GREEN, ORANGE_DARK, GRAY_DARK and RED_DARK, in that
        /// order.
        /// </summary>
        public const string COLOR_ARCHIVIO_BOLLETTA_VERDE = "#4BB250";
        public const string COLOR_ARCHIVIO_BOLLETTA_ARANCIO = "#F07D00";
        public const string COLOR_ARCHIVIO_BOLLETTA_GRIGIO = "#7F7F7F";
        public const string COLOR_ARCHIVIO_BOLLETTA_ROSSO = "#FA1D1D";
    }
}
