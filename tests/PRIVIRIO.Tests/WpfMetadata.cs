using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;

namespace PRIVIRIO.Tests
{
    /// <summary>
    /// The test host has no WPF runtime, yet XmlGrobal, on the quote paths, holds menus whose
    /// layout has a WPF enum (MenuInfo.IsVisible), the grid-row adapter of the query screens
    /// names a row Brush, the order form's helper class constrains methods to WPF elements and the
    /// batch cancel keeps a message box answer.
    /// Laying out such a type or binding such a signature needs only the definitions, so the test
    /// host gets a PresentationCore, a WindowsBase and a PresentationFramework that hold just those.
    /// </summary>
    internal static class WpfMetadata
    {
        [ModuleInitializer]
        internal static void Init()
        {
            AssemblyLoadContext.Default.Resolving += (context, name) =>
            {
                if (name.Name == "WindowsBase" || name.Name == "PresentationFramework")
                {
                    return ElementBase(context, name.Name);
                }
                if (name.Name != "PresentationCore")
                {
                    return null;
                }
                PersistedAssemblyBuilder assembly = new PersistedAssemblyBuilder(new AssemblyName("PresentationCore"), typeof(object).Assembly);
                ModuleBuilder module = assembly.DefineDynamicModule("PresentationCore");
                EnumBuilder visibility = module.DefineEnum("System.Windows.Visibility", TypeAttributes.Public, typeof(byte));
                visibility.DefineLiteral("Visible", (byte)0);
                visibility.DefineLiteral("Hidden", (byte)1);
                visibility.DefineLiteral("Collapsed", (byte)2);
                visibility.CreateType();
                // The grid-row adapter's signatures name a row brush, and it falls back to
                // Brushes.Black when rows are coloured: the class and that member, without a brush.
                TypeBuilder brush = module.DefineType("System.Windows.Media.Brush", TypeAttributes.Public | TypeAttributes.Abstract);
                brush.CreateType();
                TypeBuilder solid = module.DefineType("System.Windows.Media.SolidColorBrush", TypeAttributes.Public | TypeAttributes.Sealed, brush);
                solid.CreateType();
                TypeBuilder brushes = module.DefineType("System.Windows.Media.Brushes", TypeAttributes.Public | TypeAttributes.Abstract | TypeAttributes.Sealed);
                MethodBuilder black = brushes.DefineMethod("get_Black", MethodAttributes.Public | MethodAttributes.Static | MethodAttributes.SpecialName | MethodAttributes.HideBySig, solid, Type.EmptyTypes);
                ILGenerator il = black.GetILGenerator();
                il.Emit(OpCodes.Ldnull);
                il.Emit(OpCodes.Ret);
                brushes.DefineProperty("Black", PropertyAttributes.None, solid, null).SetGetMethod(black);
                brushes.CreateType();
                MemoryStream image = new MemoryStream();
                assembly.Save(image);
                image.Position = 0;
                return context.LoadFromStream(image);
            };
        }

        /// <summary>
        /// The order form's helpers (ComHelper) constrain their tree walks to these element
        /// classes, which loading the helper class names, and the batch cancel's confirmation
        /// step holds a message box answer, the quick order form takes its window: the classes,
        /// empty, and the two message box enums.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, Assembly> loaded = new System.Collections.Generic.Dictionary<string, Assembly>();

        private static Assembly ElementBase(AssemblyLoadContext context, string assemblyName)
        {
            lock (loaded)
            {
                Assembly done;
                if (!loaded.TryGetValue(assemblyName, out done))
                {
                    done = Define(assemblyName);
                    loaded.Add(assemblyName, done);
                }
                return done;
            }
        }

        private static Assembly Define(string assemblyName)
        {
            PersistedAssemblyBuilder assembly = new PersistedAssemblyBuilder(new AssemblyName(assemblyName), typeof(object).Assembly);
            ModuleBuilder module = assembly.DefineDynamicModule(assemblyName);
            module.DefineType(assemblyName == "WindowsBase" ? "System.Windows.DependencyObject" : "System.Windows.FrameworkElement", TypeAttributes.Public).CreateType();
            if (assemblyName == "PresentationFramework")
            {
                module.DefineType("System.Windows.Window", TypeAttributes.Public).CreateType();
                EnumBuilder button = module.DefineEnum("System.Windows.MessageBoxButton", TypeAttributes.Public, typeof(int));
                button.DefineLiteral("OK", 0);
                button.DefineLiteral("OKCancel", 1);
                button.DefineLiteral("YesNoCancel", 3);
                button.DefineLiteral("YesNo", 4);
                button.CreateType();
                EnumBuilder result = module.DefineEnum("System.Windows.MessageBoxResult", TypeAttributes.Public, typeof(int));
                result.DefineLiteral("None", 0);
                result.DefineLiteral("OK", 1);
                result.DefineLiteral("Cancel", 2);
                result.DefineLiteral("Yes", 6);
                result.DefineLiteral("No", 7);
                result.CreateType();
            }
            MemoryStream image = new MemoryStream();
            assembly.Save(image);
            image.Position = 0;
            // The runtime's own WindowsBase facade holds the default context's name.
            return new AssemblyLoadContext(assemblyName).LoadFromStream(image);
        }
    }
}
