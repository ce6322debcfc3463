// Stand-in for Mono.Android (Java.Lang, Java.Interop), written from this app's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>Root of the Java-side classes. Values converted from .NET are boxed in Value.</summary>
    public class Object : IJavaObject, IDisposable
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { }

        /// <summary>
        /// Always zero here, and the handle constructor ignores the handle it is given; in
        /// Mono.Android this is the JNI reference to the Java peer.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;
        public Class Class => new Class(GetType());
        public void Dispose() { Dispose(true); }
        /// <summary>
        /// Releases nothing here; in Mono.Android, disposing frees the JNI reference.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }

        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static implicit operator Object(int value) => new Value(value);
        public static implicit operator Object(long value) => new Value(value);
        public static implicit operator Object(bool value) => new Value(value);
        public static implicit operator Object(double value) => new Value(value);
        public static implicit operator Object(float value) => new Value(value);
        public static explicit operator string(Object value) => value?.ToString();
        public static explicit operator int(Object value) => Convert.ToInt32(((Value)value).Boxed);
        public static explicit operator bool(Object value) => Convert.ToBoolean(((Value)value).Boxed);

        /// <summary>Wraps any .NET value as a Java object (null stays null).</summary>
        public static Object Wrap(object value) => value as Object ?? (value == null ? null : value is string s ? new String(s) : new Value(value));
    }

    /// <summary>A boxed .NET value (Integer, Long, Boolean, Double ... on the Java side).</summary>
    public sealed class Value : Object
    {
        public Value(object boxed) { Boxed = boxed; }
        public object Boxed { get; }
        public override string ToString() => Convert.ToString(Boxed, System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Value v && Equals(Boxed, v.Boxed);
        public override int GetHashCode() => Boxed?.GetHashCode() ?? 0;
    }

    public interface ICharSequence : IJavaObject, IEnumerable<char>
    {
        char CharAt(int index);
        int Length();
        ICharSequence SubSequenceFormatted(int start, int end);
        string ToString();
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string value;
        public String(string value) { this.value = value ?? ""; }
        public char CharAt(int index) => value[index];
        public int Length() => value.Length;
        public ICharSequence SubSequenceFormatted(int start, int end) => new String(value.Substring(start, end - start));
        public IEnumerator<char> GetEnumerator() => value.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => value.GetEnumerator();
        public override string ToString() => value;
        public override bool Equals(object obj) => obj is String s && s.value == value;
        public override int GetHashCode() => value.GetHashCode();
    }

    public sealed class Class : Object
    {
        private readonly Type type;
        internal Class(Type type) { this.type = type; }
        public static Class FromType(Type type) => new Class(type);
        public string SimpleName => type.Name;
        public string Name => type.FullName;
        public Type Type => type;
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, System.Exception inner) : base(message, inner) { }
        public static Throwable FromException(System.Exception e) => e as Throwable ?? new Throwable(e?.Message, e);
        public void PrintStackTrace() => Console.Error.WriteLine(ToString());
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message) { }
    }

    /// <summary>The device runs no programs: Exec fails as for a missing binary; Exit ends the process.</summary>
    public sealed class Runtime : Object
    {
        private static readonly Runtime instance = new Runtime();
        public static Runtime GetRuntime() => instance;
        /// <summary>
        /// Always throws the IOException for a missing binary and never starts a process, unlike
        /// Java, which runs the command when it exists.
        /// </summary>
        public Process Exec(string[] command) => throw new Java.IO.IOException("Cannot run program \"" + command[0] + "\": error=2, No such file or directory");
        public Process Exec(string command) => Exec(new[] { command });
        public void Exit(int status) => Environment.Exit(status);
    }

    public abstract class Process : Object
    {
        public abstract System.IO.Stream InputStream { get; }
        public abstract void Destroy();
    }
}

namespace Java.Interop
{
    /// <summary>Marks a method exported to Java; nothing reads it here.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string name) { Name = name; }
        public string Name { get; set; }
    }
}
