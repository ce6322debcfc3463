// Stand-in for Xamarin.Android.Glide (Com.Bumptech.Glide, Com.Bumptech.Glide.Load.Model), written from this app's calls.
// It loads nothing: the target image is left blank.
using System.Collections.Generic;
using Android.Content;
using Android.Widget;

namespace Com.Bumptech.Glide
{
    public class Glide : Java.Lang.Object
    {
        public static RequestManager With(Context context) => new RequestManager();
        public static RequestManager With(Android.Views.View view) => new RequestManager();
        public static RequestManager With(AndroidX.Fragment.App.Fragment fragment) => new RequestManager();
    }

    public class RequestManager : Java.Lang.Object
    {
        public RequestBuilder Load(Java.Lang.Object model) => new RequestBuilder();
    }

    public class RequestBuilder : Java.Lang.Object
    {
        public RequestBuilder Placeholder(int resourceId) => this;
        public RequestBuilder Error(int resourceId) => this;
        /// <summary>
        /// Clears the image rather than loading it, so the Placeholder and Error resources have no
        /// effect; Glide shows them while loading or on failure.
        /// </summary>
        public void Into(ImageView view) => view.SetImageDrawable(null);
    }
}

namespace Com.Bumptech.Glide.Load.Model
{
    public class LazyHeaders : Java.Lang.Object
    {
        internal readonly Dictionary<string, string> Headers = new Dictionary<string, string>();

        public class Builder : Java.Lang.Object
        {
            private readonly LazyHeaders headers = new LazyHeaders();
            public Builder AddHeader(string key, string value) { headers.Headers[key] = value; return this; }
            public LazyHeaders Build() => headers;
        }
    }

    public class GlideUrl : Java.Lang.Object
    {
        private readonly string url;
        public GlideUrl(string url, LazyHeaders headers) { this.url = url; }
        public override string ToString() => url;
    }
}
