namespace NewLoyalty.WebViewFE
{
    /// <summary>
    /// Presenter of the front-end web view container, shared with the presenters of the pages
    /// it hosts (chat, merge, fibre, Eumetra).
    /// </summary>
    public class WebViewFEPresenter
    {
        /// <summary>
        /// True once the hosted page has sent its first message.
        /// </summary>
        public bool ServiceStarted { get; private set; }

        public void IsStartService()
        {
            ServiceStarted = true;
        }
    }
}
