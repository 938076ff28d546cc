using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;

namespace PRIVIRIO.Tests
{
    /// <summary>
    /// The test host has no WPF runtime, yet XmlGrobal, on the quote paths, holds menus whose
    /// layout has a WPF enum (MenuInfo.IsVisible). Laying out such a type needs only the enum's
    /// definition, so the test host gets a PresentationCore that holds just that enum.
    /// </summary>
    internal static class WpfMetadata
    {
        [ModuleInitializer]
        internal static void Init()
        {
            AssemblyLoadContext.Default.Resolving += (context, name) =>
            {
                if (name.Name != "PresentationCore")
                {
                    return null;
                }
                PersistedAssemblyBuilder assembly = new PersistedAssemblyBuilder(new AssemblyName("PresentationCore"), typeof(object).Assembly);
                EnumBuilder visibility = assembly.DefineDynamicModule("PresentationCore").DefineEnum("System.Windows.Visibility", TypeAttributes.Public, typeof(byte));
                visibility.DefineLiteral("Visible", (byte)0);
                visibility.DefineLiteral("Hidden", (byte)1);
                visibility.DefineLiteral("Collapsed", (byte)2);
                visibility.CreateType();
                MemoryStream image = new MemoryStream();
                assembly.Save(image);
                image.Position = 0;
                return context.LoadFromStream(image);
            };
        }
    }
}
