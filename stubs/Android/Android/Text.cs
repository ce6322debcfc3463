// Stand-in for Mono.Android (Android.Text, Android.Text.Method, Android.Text.Style), written from this app's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Android.Text
{
    [Flags]
    public enum SpanTypes { ExclusiveExclusive = 33, ExclusiveInclusive = 34, InclusiveExclusive = 17, InclusiveInclusive = 18 }

    public enum FromHtmlOptions { ModeLegacy = 0, ModeCompact = 63 }

    [Flags]
    public enum InputTypes
    {
        Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4, NumberFlagDecimal = 8192,
        TextVariationEmailAddress = 32, TextVariationPassword = 128, TextVariationVisiblePassword = 144, NumberVariationPassword = 16,
        TextFlagCapSentences = 16384, TextFlagNoSuggestions = 524288,
    }

    public interface ISpanned : ICharSequence
    {
        Java.Lang.Object[] GetSpans(int start, int end, Class type);
    }

    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
    }

    public interface IEditable : ISpannable { }

    /// <summary>Text with spans (the spans are kept, not rendered).</summary>
    public class SpannableString : Java.Lang.Object, ISpannable
    {
        private readonly string text;
        private readonly List<(Java.Lang.Object Span, int Start, int End)> spans = new List<(Java.Lang.Object, int, int)>();

        public SpannableString(string source) { text = source ?? ""; }
        public SpannableString(ICharSequence source) : this(source?.ToString()) { }

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) => spans.Add((what, start, end));
        public void SetSpan(Java.Lang.Object what, int start, int end, int flags) => SetSpan(what, start, end, (SpanTypes)flags);
        public Java.Lang.Object[] GetSpans(int start, int end, Class type)
            => spans.Where(s => s.Start <= end && s.End >= start && type.Type.IsInstanceOfType(s.Span)).Select(s => s.Span).ToArray();
        public char CharAt(int index) => text[index];
        public int Length() => text.Length;
        /// <summary>
        /// The substring here carries no spans, whereas Android's SpannableString.subSequence
        /// copies the spans that fall within the range.
        /// </summary>
        public ICharSequence SubSequenceFormatted(int start, int end) => new SpannableString(text.Substring(start, end - start));
        public IEnumerator<char> GetEnumerator() => text.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => text.GetEnumerator();
        public override string ToString() => text;
    }

    public class SpannableStringBuilder : SpannableString, IEditable
    {
        public SpannableStringBuilder(string text) : base(text) { }
    }

    public static class Html
    {
        /// <summary>The text of the HTML: line breaks for br and paragraphs, tags removed, entities decoded.</summary>
        public static ISpanned FromHtml(string source)
        {
            var text = Regex.Replace(source ?? "", @"\s*\n\s*", " ");
            text = Regex.Replace(text, @"<br\s*/?>|</p>|</div>|</li>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]+>", "");
            // Android's FromHtml returns spans for tags such as b, u and a (StyleSpan, URLSpan and
            // others), whereas this stub returns plain text with no spans and ignores the flags of
            // the overload below.
            return new SpannableString(System.Net.WebUtility.HtmlDecode(text).TrimEnd('\n'));
        }

        public static ISpanned FromHtml(string source, FromHtmlOptions flags) => FromHtml(source);
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount) { Text = text; Start = start; BeforeCount = beforeCount; AfterCount = afterCount; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }

    public interface ITextWatcher : IJavaObject
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);
        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    public interface IInputFilter : IJavaObject { }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max) { Max = max; }
        public int Max { get; }
    }

    public class TextPaint : Paint { }

    /// <summary>Text laid out as one line.</summary>
    public class Layout : Java.Lang.Object
    {
        public int GetLineForVertical(int vertical) => 0;
        public int GetOffsetForHorizontal(int line, float horiz) => 0;
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod : IJavaObject { }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
        /// <summary>
        /// This stub never follows a link, whereas Android's LinkMovementMethod handles taps on
        /// clickable spans such as URLSpan and reports them as handled.
        /// </summary>
        public virtual bool OnTouchEvent(TextView widget, ISpannable buffer, MotionEvent e) => false;
    }
}

namespace Android.Text.Style
{
    public class StyleSpan : Java.Lang.Object
    {
        public StyleSpan(TypefaceStyle style) { Style = style; }
        public TypefaceStyle Style { get; }
    }

    public class UnderlineSpan : Java.Lang.Object { }

    public class URLSpan : Java.Lang.Object
    {
        public URLSpan(string url) { URL = url; }
        public string URL { get; }
    }
}
