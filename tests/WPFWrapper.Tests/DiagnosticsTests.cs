/*
 * Exercises the diagnostics bridge and the C++/CLI support runtime. Trace output goes to a host
 * listener's two slots, one for Write and one for WriteLine. Without that listener, output goes to
 * standard error until listeners are reset. A marshal_context frees the string holders it owns.
 * Module uninitializer handlers run newest first when a domain unloads. The module-load handler
 * exception frames both of its exceptions in its text and survives binary serialization.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using msclr.interop;
using NativeHost;
using Xunit;

namespace WPFWrapper.Tests
{
    public unsafe class DiagnosticsTests
    {
        [Fact]
        public void TracingReachesTheHostListenerSlots()
        {
            List<string> written = new List<string>();
            // The listener's first slot receives Write text and the second WriteLine text, each as
            // a pointer to a UTF-16 string.
            using (HostObject listener = new HostObject(1,
                new PointerSlot((self, text) => written.Add("Write " + Marshal.PtrToStringUni(text))),
                new PointerSlot((self, text) => written.Add("WriteLine " + Marshal.PtrToStringUni(text)))))
            {
                // Installing the host listener leaves exactly one trace listener, as the
                // single-listener assert afterwards shows.
                WrapperModule.SetTraceListener((WPFDiagnostics.GSDiagnosticsListener*)listener.Address);
                Trace.Write("first");
                Trace.WriteLine("second");
                // A true condition writes nothing. The false one below produces the third entry, a
                // WriteLine beginning with "Fail".
                WrapperModule.TraceAssertCondition(true);
                Assert.Single(Trace.Listeners);
                WrapperModule.TraceAssertCondition(false);
                // Resetting before the using block frees the listener stops later trace output
                // from reaching slots whose memory is gone.
                WrapperModule.ResetTraceListeners();
            }
            // Only the first two entries are compared exactly, because the failure line carries
            // more text after "Fail".
            Assert.Equal(new[] { "Write first", "WriteLine second" }, written.GetRange(0, 2));
            Assert.Equal(3, written.Count);
            Assert.StartsWith("WriteLine Fail", written[2]);
        }

        [Fact]
        public void WithoutHostListenerTracingGoesToStandardError()
        {
            TextWriter error = Console.Error;
            StringWriter captured = new StringWriter();
            Console.SetError(captured);
            try
            {
                // After Start, with no host listener installed, trace output is expected to go to
                // Console.Error, which is redirected to the captured writer here.
                Host.Start();
                Trace.Write("to ");
                Trace.WriteLine("stderr");
                WrapperModule.ResetTraceListeners();
                Assert.Empty(Trace.Listeners);
                // With all listeners removed, "dropped" must not appear in the captured text.
                Trace.WriteLine("dropped");
            }
            finally
            {
                // Restored in finally so later tests write to the real standard error even if an
                // assert fails.
                Console.SetError(error);
            }
            Assert.Equal("to stderr" + Environment.NewLine, captured.ToString());
        }

        [Fact]
        public void MarshalContextCopiesStringsAndFreesThemOnce()
        {
            ushort* unicode;
            sbyte* ansi;
            // Each holder copies its text to native memory and stores the pointer in the given
            // local. "héllo" checks a non-ASCII UTF-16 copy, and index 5 checks the terminating
            // zero.
            UnicodeStringHolder unicodeHolder = new UnicodeStringHolder(&unicode, "héllo");
            AnsiStringHolder ansiHolder = new AnsiStringHolder(&ansi, "plain");
            marshal_context context = new marshal_context();
            // The holders now belong to the context, and disposing the context releases them.
            context._clean_up_list.AddLast(unicodeHolder);
            context._clean_up_list.AddLast(ansiHolder);
            Assert.Equal("héllo", new string((char*)unicode));
            Assert.Equal(0, unicode[5]);
            Assert.Equal("plain", new string(ansi));
            Assert.Equal(0, ansi[5]);
            // The second Dispose checks that holders are not released twice. Afterwards both
            // native pointer fields read as zero or null.
            context.Dispose();
            context.Dispose();
            Assert.Equal(IntPtr.Zero, typeof(UnicodeStringHolder).GetField("_ip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(unicodeHolder));
            Assert.True(Pointer.Unbox(typeof(AnsiStringHolder).GetField("_ptr", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ansiHolder)) == null);
        }

        [Fact]
        public void UninitializerRunsHandlersNewestFirstOnDomainUnload()
        {
            // A file on disk carries the result out of the other domain, and it outlasts the
            // unload.
            string log = Path.GetTempFileName();
            AppDomain domain = AppDomain.CreateDomain("unload", null, AppDomain.CurrentDomain.SetupInformation);
            domain.SetData("log", log);
            domain.DoCallBack(AddHandlers);
            AppDomain.Unload(domain);
            // The handler added second writes first, so handlers run newest first.
            Assert.Equal("second first ", File.ReadAllText(log));
            File.Delete(log);
        }

        private static void AddHandlers()
        {
            string log = (string)AppDomain.CurrentDomain.GetData("log");
            CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler((s, e) => File.AppendAllText(log, "first "));
            CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler((s, e) => File.AppendAllText(log, "second "));
        }

        [Fact]
        public void HandlerExceptionFramesBothExceptionsAndSurvivesSerialization()
        {
            // Arguments are the message, the primary exception and the nested exception.
            CrtImplementationDetails.ModuleLoadExceptionHandlerException exception = new CrtImplementationDetails.ModuleLoadExceptionHandlerException("load failed", new InvalidOperationException("primary"), new ArgumentException("nested"));
            string text = exception.ToString();
            // The text starts with a newline and frames each exception between start and end
            // markers.
            Assert.StartsWith("\nCrtImplementationDetails.ModuleLoadExceptionHandlerException: load failed\n--- Start of primary exception ---\nSystem.InvalidOperationException: primary\n--- End of primary exception ---\n\n--- Start of nested exception ---\nSystem.ArgumentException: nested\n--- End of nested exception ---\n", text);
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            // Round-trips the exception through BinaryFormatter. The copy keeps the message and
            // the nested exception with its runtime type.
            formatter.Serialize(stream, exception);
            stream.Position = 0;
            CrtImplementationDetails.ModuleLoadExceptionHandlerException copy = (CrtImplementationDetails.ModuleLoadExceptionHandlerException)formatter.Deserialize(stream);
            Assert.Equal("load failed", copy.Message);
            Assert.Equal("nested", copy.NestedException.Message);
            Assert.IsType<ArgumentException>(copy.NestedException);
        }
    }
}
