/*
 * Checks three parts of the browser wrapper. The assembly resolver returns an assembly that is
 * already loaded, returns null for the two unavailable names tried, and loads a third from a CEF
 * folder beside the wrapper assembly. JavaScript values report their type and keep their value.
 * Array and object conversions write the wrapped handle into a value slot. The probe assembly is
 * emitted in a second domain that is then unloaded, so this domain can only get it by having the
 * resolver load the file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using DG_EmbeddedWPFControls;
using Xunit;

namespace WPFWrapper.Tests
{
    public unsafe class BrowserTests
    {
        /// <summary>
        /// Calls the resolve handler directly with a null sender and only a name, the way the
        /// AssemblyResolve event would supply one.
        /// </summary>
        private static Assembly Resolve(string name)
        {
            return WPFBrowser.AssemblyResolver.MyResolveEventHandler(null, new ResolveEventArgs(name));
        }

        [Fact]
        public void ResolverFindsLoadedAssembliesAndThoseInTheCefFolder()
        {
            Assembly xunit = typeof(FactAttribute).Assembly;
            Assert.Same(xunit, Resolve(xunit.FullName));
            // A resources name with a specific culture is expected to resolve to nothing.
            Assert.Null(Resolve("CefSharp.resources, Version=1.0.0.0, Culture=de, PublicKeyToken=null"));
            Assert.Null(Resolve("CefSharp.Missing, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));

            string cef = Path.Combine(Path.GetDirectoryName(typeof(WrapperModule).Assembly.Location), "CEF");
            // The new domain copies this domain's setup, so it sees the same base directory while
            // keeping its own loaded assemblies.
            AppDomain domain = AppDomain.CreateDomain("emit", null, AppDomain.CurrentDomain.SetupInformation);
            domain.SetData("cef", cef);
            domain.DoCallBack(SaveProbeAssembly);
            AppDomain.Unload(domain);
            Assembly probe = Resolve("CefSharp.Probe, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null");
            Assert.Equal("CefSharp.Probe", probe.GetName().Name);
            // A location inside the CEF folder shows the assembly came from that file.
            Assert.Equal(Path.Combine(cef, "CefSharp.Probe.dll"), probe.Location);
        }

        /// <summary>
        /// Writes CEF/CefSharp.Probe.dll in another domain, so that this one has not loaded it.
        /// </summary>
        private static void SaveProbeAssembly()
        {
            string cef = (string)AppDomain.CurrentDomain.GetData("cef");
            Directory.CreateDirectory(cef);
            // Save access with a target directory makes Save write the module file into the CEF
            // folder.
            AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("CefSharp.Probe"), AssemblyBuilderAccess.Save, cef);
            builder.DefineDynamicModule("CefSharp.Probe", "CefSharp.Probe.dll");
            builder.Save("CefSharp.Probe.dll");
        }

        [Fact]
        public void JSValuesKeepTheirTypeAndValue()
        {
            // A null-terminated UTF-16 buffer; the string case expects "js", so the zero marks the
            // end of the text.
            ushort* text = stackalloc ushort[] { 'j', 's', 0 };
            (WPFBrowser.JSValue value, JSValue.ValueType type, object kept)[] cases =
            {
                (new WPFBrowser.JSValue(text), JSValue.ValueType.String, "js"),
                (new WPFBrowser.JSValue(2.5), JSValue.ValueType.Double, 2.5),
                (new WPFBrowser.JSValue(7u), JSValue.ValueType.UInt, 7u),
                (new WPFBrowser.JSValue(-7), JSValue.ValueType.Int, -7),
                (new WPFBrowser.JSValue(true), JSValue.ValueType.Bool, true),
            };
            // Reads the private stored object through reflection, so each case checks the kept
            // value as well as the reported type.
            FieldInfo value = typeof(JSValue).GetField("value", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (var c in cases)
            {
                Assert.Equal(c.type, c.value.GetValueType());
                Assert.Equal(c.kept, value.GetValue(c.value.GetObject()));
            }
        }

        [Fact]
        public void ConvertedArraysAndObjectsGiveTheirHandle()
        {
            // Each pointer aims at an 8-byte local. Value starts at 0, so reading 0x1234 and then
            // 0x5678 shows each conversion copied the handle from its source slot.
            long array = 0x1234, jsObject = 0x5678, value = 0;
            WrapperModule.ConvertArrayValue((WPFBrowser.JSValueWrapper*)&value, (WPFBrowser.JSArrayWrapper*)&array);
            Assert.Equal(0x1234, value);
            WrapperModule.ConvertObjectValue((WPFBrowser.JSValueWrapper*)&value, (WPFBrowser.JSObjectWrapper*)&jsObject);
            Assert.Equal(0x5678, value);
        }
    }
}
