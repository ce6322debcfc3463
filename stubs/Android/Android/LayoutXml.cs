// Stand-in for Mono.Android's layout inflation (Android.Views.LayoutInflater), written from this app's calls:
// builds the view tree from the app's layout XML, embedded in the app assembly as Resources/layout/NAME.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    /// <summary>
    /// Tag mapping: plain tags are the stand-in's Android.Widget / Android.Views / Android.Webkit classes; dotted
    /// tags (androidx..., com.google.android.material..., the app's own views in Xamarin style) are the type whose
    /// full name matches case-insensitively (a leading "com." may be dropped) in the loaded assemblies.
    /// </summary>
    internal static class LayoutXml
    {
        private static readonly Dictionary<string, Type> tags = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        public static View Inflate(Context context, int layoutId, ViewGroup root, bool attach)
        {
            var element = Load(layoutId);
            if (element.Name == "merge")
            {
                if (root == null || !attach)
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                AddChildren(context, element, root);
                return root;
            }
            var view = Create(context, element);
            if (root == null)
                return view;
            var attrs = new XmlAttributeSet(element);
            if (attach)
            {
                root.AddView(view, root.GenerateLayoutParams(attrs));
                return root;
            }
            view.LayoutParameters = root.GenerateLayoutParams(attrs);
            return view;
        }

        private static XmlElement Load(int layoutId)
        {
            var name = DeviceRuntime.ResourceName(layoutId);
            if (name == null || DeviceRuntime.ResourceKind(layoutId) != "layout")
                throw new Resources.NotFoundException("Resource ID #0x" + layoutId.ToString("x") + " is not a layout");
            var doc = DeviceRuntime.LoadXml("Resources/layout/" + name + ".xml")
                ?? throw new Resources.NotFoundException("layout/" + name + ".xml is not in the app");
            return doc.DocumentElement;
        }

        /// <summary>Creates the view of an element with its children.</summary>
        private static View Create(Context context, XmlElement element)
        {
            var name = element.Name == "view" ? element.GetAttribute("class") : element.Name;
            var type = Resolve(name) ?? throw new InflateException("Binary XML file: Error inflating class " + name + " (no such view class)");
            var attrs = new XmlAttributeSet(element);
            View view;
            try
            {
                var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
                view = ctor != null
                    ? (View)ctor.Invoke(new object[] { context, attrs })
                    : (View)Activator.CreateInstance(type, context);
            }
            catch (TargetInvocationException e)
            {
                throw new InflateException("Binary XML file: Error inflating class " + name, e.InnerException);
            }
            if (view is ViewGroup group)
                AddChildren(context, element, group);
            view.FinishInflate();
            return view;
        }

        private static void AddChildren(Context context, XmlElement parent, ViewGroup group)
        {
            // Unlike Android's LayoutInflater, <requestFocus> and <tag> children are skipped, so
            // no focus request is made and no keyed tag is set on the parent.
            foreach (var child in parent.ChildNodes.OfType<XmlElement>())
            {
                if (child.Name == "include")
                {
                    var included = Load(DeviceRuntime.ResolveReference(child.GetAttribute("layout")));
                    if (included.Name == "merge")
                    {
                        AddChildren(context, included, group);
                        continue;
                    }
                    var view = Create(context, included);
                    var includeAttrs = new XmlAttributeSet(child);
                    if (child.HasAttribute("id", DeviceRuntime.AndroidNs))
                        view.Id = DeviceRuntime.ResolveReference(child.GetAttribute("id", DeviceRuntime.AndroidNs));
                    if (child.HasAttribute("visibility", DeviceRuntime.AndroidNs))
                        view.Visibility = ParseVisibility(child.GetAttribute("visibility", DeviceRuntime.AndroidNs));
                    // Android uses the include's layout params only when they can be built, with
                    // both width and height set, and otherwise falls back to the included root's
                    // params; here layout_width alone decides.
                    var source = child.HasAttribute("layout_width", DeviceRuntime.AndroidNs) ? includeAttrs : new XmlAttributeSet(included);
                    group.AddView(view, group.GenerateLayoutParams(source));
                }
                else if (child.Name == "requestFocus" || child.Name == "tag")
                    continue;
                else
                    group.AddView(Create(context, child), group.GenerateLayoutParams(new XmlAttributeSet(child)));
            }
        }

        private static Type Resolve(string tag)
        {
            lock (tags)
            {
                if (tags.TryGetValue(tag, out var cached))
                    return cached;
                Type type = null;
                var own = typeof(View).Assembly;
                if (!tag.Contains('.'))
                    type = own.GetType("Android.Widget." + tag) ?? own.GetType("Android.Views." + tag) ?? own.GetType("Android.Webkit." + tag);
                else
                {
                    var names = new[] { tag, tag.StartsWith("com.", StringComparison.Ordinal) ? tag.Substring(4) : tag };
                    var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToList();
                    if (DeviceRuntime.AppAssembly != null && !assemblies.Contains(DeviceRuntime.AppAssembly))
                        assemblies.Add(DeviceRuntime.AppAssembly);
                    type = assemblies.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                        .FirstOrDefault(t => typeof(View).IsAssignableFrom(t) && names.Any(n => string.Equals(t.FullName, n, StringComparison.OrdinalIgnoreCase)));
                }
                if (type != null && !typeof(View).IsAssignableFrom(type))
                    type = null;
                tags[tag] = type;
                return type;
            }
        }

        public static ViewStates ParseVisibility(string value) => value == "gone" ? ViewStates.Gone : value == "invisible" ? ViewStates.Invisible : ViewStates.Visible;

        /// <summary>A dimension in pixels: match_parent -1, wrap_content -2, dp/sp scaled by density, @dimen resolved.</summary>
        public static int ParseDimension(string value)
        {
            // A missing width or height gives wrap_content here, while Android's LayoutParams
            // throws when layout_width or layout_height is not supplied.
            if (string.IsNullOrEmpty(value))
                return ViewGroup.LayoutParams.WrapContent;
            if (value == "match_parent" || value == "fill_parent")
                return ViewGroup.LayoutParams.MatchParent;
            if (value == "wrap_content")
                return ViewGroup.LayoutParams.WrapContent;
            if (value.StartsWith("@dimen/", StringComparison.Ordinal))
                value = DeviceRuntime.ValueOf("dimen", value.Substring(7)) ?? "0";
            var number = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            if (!float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out var amount))
                return 0;
            // Any suffix other than px is multiplied by Density, including sp, pt, in and mm;
            // Android scales sp by ScaledDensity and converts pt, in and mm by their own factors.
            return (int)Math.Round(value.EndsWith("px") ? amount : amount * (Android.App.Application.Context?.Resources.DisplayMetrics.Density ?? 3f));
        }

        public static string Get(IAttributeSet attrs, string name) => attrs?.GetAttributeValue(DeviceRuntime.AndroidNs, name);

        /// <summary>Colour of "#..." or "@color/x" or "@android:color/x"; null when not a colour.</summary>
        public static Color? ParseColor(string value)
        {
            if (string.IsNullOrEmpty(value))
                return null;
            if (value.StartsWith("@android:color/", StringComparison.Ordinal))
                return value.EndsWith("transparent") ? Color.Transparent : value.EndsWith("black") ? Color.Black : Color.White;
            if (value.StartsWith("@color/", StringComparison.Ordinal))
                value = DeviceRuntime.ValueOf("color", value.Substring(7));
            return value != null && value.StartsWith("#", StringComparison.Ordinal) ? Color.ParseResource(value) : (Color?)null;
        }

        public static void ApplyViewAttributes(View view, IAttributeSet attrs)
        {
            if (attrs == null)
                return;
            var id = Get(attrs, "id");
            if (!string.IsNullOrEmpty(id))
                view.Id = DeviceRuntime.ResolveReference(id);
            view.Visibility = ParseVisibility(Get(attrs, "visibility"));
            view.Enabled = Get(attrs, "enabled") != "false";
            // Here clickable defaults to false for every class, whereas in Android the default
            // depends on the view class, with Button clickable by default.
            view.Clickable = Get(attrs, "clickable") == "true";
            view.ContentDescription = DeviceRuntime.ResolveText(Get(attrs, "contentDescription"));
            var tag = Get(attrs, "tag");
            if (tag != null)
                view.Tag = DeviceRuntime.ResolveText(tag);
            // A background that is not a colour becomes an empty GradientDrawable that only
            // records the resource id; Android would load the referenced drawable.
            var background = Get(attrs, "background");
            var color = ParseColor(background);
            if (color != null)
                view.Background = new ColorDrawable(color.Value);
            else if (!string.IsNullOrEmpty(background))
                view.Background = new GradientDrawable { ResourceId = DeviceRuntime.ResolveReference(background) };
        }

        public static ViewGroup.LayoutParams ReadLayoutParams(ViewGroup.LayoutParams p, IAttributeSet attrs)
        {
            p.Width = ParseDimension(Get(attrs, "layout_width"));
            p.Height = ParseDimension(Get(attrs, "layout_height"));
            if (p is ViewGroup.MarginLayoutParams m)
            {
                var all = Get(attrs, "layout_margin");
                // A side-specific margin wins over layout_margin here, while Android applies
                // layout_margin to all four sides and ignores the specific ones; start, end,
                // horizontal and vertical margins are not read.
                int Margin(string name) => ParseDimension(Get(attrs, name) ?? all ?? "0dp");
                m.SetMargins(Margin("layout_marginLeft"), Margin("layout_marginTop"), Margin("layout_marginRight"), Margin("layout_marginBottom"));
            }
            return p;
        }
    }

    /// <summary>The attributes of one layout element.</summary>
    internal sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        private readonly XmlElement element;
        public XmlAttributeSet(XmlElement element) { this.element = element; }

        public int AttributeCount => element.Attributes.Count;
        public string GetAttributeName(int index) => element.Attributes[index].LocalName;
        public string GetAttributeValue(int index) => element.Attributes[index].Value;
        public string GetAttributeValue(string namespaceURI, string name)
            => element.HasAttribute(name, namespaceURI ?? "") ? element.GetAttribute(name, namespaceURI ?? "") : null;
        public bool GetAttributeBooleanValue(string namespaceURI, string attribute, bool defaultValue)
            => bool.TryParse(GetAttributeValue(namespaceURI, attribute), out var b) ? b : defaultValue;
        /// <summary>
        /// Only plain decimal text parses, whereas Android's attribute sets also convert hex forms
        /// such as 0x10 and #ff.
        /// </summary>
        public int GetAttributeIntValue(string namespaceURI, string attribute, int defaultValue)
            => int.TryParse(GetAttributeValue(namespaceURI, attribute), out var i) ? i : defaultValue;
        public int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue)
        {
            var id = DeviceRuntime.ResolveReference(GetAttributeValue(namespaceURI, attribute));
            return id == 0 ? defaultValue : id;
        }
        public string IdAttribute => GetAttributeValue(DeviceRuntime.AndroidNs, "id");
        public string PositionDescription => "<" + element.Name + ">";
    }
}
