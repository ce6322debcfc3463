// Stand-in for Mono.Android (Java.IO, Java.Util, Java.Net, Java.Nio), written from this app's calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }

    public interface ISerializable : Android.Runtime.IJavaObject { }

    /// <summary>A path on the host file system.</summary>
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public File(File parent, string child) : this(System.IO.Path.Combine(parent.Path, child)) { }
        public File(string parent, string child) : this(System.IO.Path.Combine(parent, child)) { }
        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path);
        public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);
        public bool IsDirectory => Directory.Exists(Path);
        /// <summary>
        /// Returns true even when the directory already exists, and throws if it cannot be made,
        /// whereas Java returns false in both cases.
        /// </summary>
        public bool Mkdirs() { Directory.CreateDirectory(Path); return true; }
        public bool Delete()
        {
            // Deletes only files, so a directory, even an empty one, gives false, whereas Java
            // deletes an empty directory and returns true.
            if (System.IO.File.Exists(Path)) { System.IO.File.Delete(Path); return true; }
            return false;
        }
        public long Length() => System.IO.File.Exists(Path) ? new FileInfo(Path).Length : 0;
        public override string ToString() => Path;
    }

    public class InputStreamReader : Java.Lang.Object
    {
        internal readonly TextReader Reader;
        public InputStreamReader(Stream stream) { Reader = new StreamReader(stream); }
    }

    public class BufferedReader : Java.Lang.Object
    {
        private readonly TextReader reader;
        public BufferedReader(InputStreamReader reader) { this.reader = reader.Reader; }
        public string ReadLine() => reader.ReadLine();
        public void Close() => reader.Dispose();
    }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        private readonly System.Globalization.CultureInfo culture;
        private Locale(System.Globalization.CultureInfo culture) { this.culture = culture; }
        public static Locale Default => new Locale(System.Globalization.CultureInfo.CurrentCulture);
        public string Language => string.IsNullOrEmpty(culture.TwoLetterISOLanguageName) || culture.TwoLetterISOLanguageName == "iv" ? "it" : culture.TwoLetterISOLanguageName;
        /// <summary>
        /// Always "IT" whatever the current culture, unlike Java, which reports the default
        /// locale's country.
        /// </summary>
        public string Country => "IT";
        public override string ToString() => Language + "_" + Country;
    }

    public sealed class UUID : Java.Lang.Object
    {
        private readonly Guid guid;
        private UUID(Guid guid) { this.guid = guid; }
        public static UUID RandomUUID() => new UUID(Guid.NewGuid());
        public override string ToString() => guid.ToString();
    }

    public interface ICollection : Android.Runtime.IJavaObject
    {
        bool Add(Java.Lang.Object item);
        void Clear();
        int Size();
        bool IsEmpty { get; }
    }

    public interface IList : ICollection
    {
        Java.Lang.Object Get(int index);
        Java.Lang.Object Remove(int index);
    }

    public class ArrayList : Java.Lang.Object, IList
    {
        private readonly List<Java.Lang.Object> items = new List<Java.Lang.Object>();
        public bool Add(Java.Lang.Object item) { items.Add(item); return true; }
        public void Clear() => items.Clear();
        public int Size() => items.Count;
        public bool IsEmpty => items.Count == 0;
        public Java.Lang.Object Get(int index) => items[index];
        public Java.Lang.Object Remove(int index) { var item = items[index]; items.RemoveAt(index); return item; }
    }

    public class LinkedList : ArrayList { }
}

namespace Java.Net
{
    public class MalformedURLException : Java.IO.IOException
    {
        public MalformedURLException(string message) : base(message) { }
    }

    public sealed class URL : Java.Lang.Object
    {
        private readonly Uri uri;
        public URL(string spec)
        {
            if (!Uri.TryCreate(spec, UriKind.Absolute, out uri))
                throw new MalformedURLException("no protocol: " + spec);
        }
        public string Host => uri.Host;
        public string Protocol => uri.Scheme;
        public string Path => uri.AbsolutePath;
        public override string ToString() => uri.OriginalString;
    }
}

namespace Java.Nio
{
    /// <summary>Bytes with a position, as java.nio.ByteBuffer.</summary>
    public sealed class ByteBuffer : Java.Lang.Object
    {
        private ByteBuffer(byte[] array) { Array = array; }
        public static ByteBuffer Wrap(byte[] array) => new ByteBuffer(array);
        public byte[] Array { get; }
    }
}
