using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using HSUCF.WPF.Core;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace PRIVIRIO.Tests
{
    /// <summary>
    /// The program reads its config files relative to its folder, with plain XML: the tests run
    /// from their output folder, which holds copies of PRIVIRIO's files.
    /// </summary>
    internal static class TestEnvironment
    {
        private static readonly object gate = new object();

        public static void Init()
        {
            lock (gate)
            {
                Directory.SetCurrentDirectory(AppContext.BaseDirectory);
                GlobalData.IsEncrypt = false;
            }
        }

        /// <summary>
        /// The login window's first steps: the T2 function map and the display texts.
        /// </summary>
        public static void LoadFunctionMap()
        {
            File.Copy(Path.Combine("Config", "sys", "DataConfig", "Function.xml"), Directory.GetCurrentDirectory() + "\\Function.xml", true);
            T2FuncPara.ReadT2Para("Function.xml");
            XMLForTxtHelper.SaveMainTxt();
        }

        /// <summary>
        /// Connects the T2 client to the trading server stand-in, once for the test run.
        /// </summary>
        public static void Connect()
        {
            if (!UcfContext.T2.Connected)
            {
                UcfContext.T2.Init("THSSettleCrypt||Privirio002", true);
                UcfContext.T2.Connect(10000);
            }
        }

        /// <summary>
        /// Logs the seed's demo member in as the login window does.
        /// </summary>
        public static void LogIn()
        {
            Connect();
            string result;
            Assert.True(MembershipBiz.CheckLogin("demo", "demo123", "", "", out result), result);
        }

        /// <summary>
        /// A private copy of a shipped file under a new name beside it, relative to the folder.
        /// </summary>
        public static string CopyOf(string relativePath)
        {
            string copy = Path.Combine(Path.GetDirectoryName(relativePath), Guid.NewGuid().ToString("N") + Path.GetExtension(relativePath));
            File.Copy(Path.Combine(AppContext.BaseDirectory, relativePath), Path.Combine(AppContext.BaseDirectory, copy));
            return copy;
        }

        /// <summary>
        /// Runs a screen's Excel export into a new file and reads its sheet back, cell by cell.
        /// </summary>
        public static List<string[]> Exported(Func<string, bool> export)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
            try
            {
                Assert.True(export(file));
                using (FileStream stream = File.OpenRead(file))
                {
                    ISheet sheet = new HSSFWorkbook(stream).GetSheetAt(0);
                    return Enumerable.Range(0, sheet.LastRowNum + 1).Select(i => sheet.GetRow(i).Cells.Select(c => c.StringCellValue).ToArray()).ToList();
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Waits until the property is ready and has stopped changing: replies to requests the form
        /// sent earlier may still arrive after the one asked for.
        /// </summary>
        public static void Loaded(INotifyPropertyChanged vm, string property, Func<bool> ready, Action load)
        {
            int changes = 0, seen = -1;
            PropertyChangedEventHandler handler = (s, e) =>
            {
                if (e.PropertyName == property)
                {
                    Interlocked.Increment(ref changes);
                }
            };
            vm.PropertyChanged += handler;
            load();
            Assert.True(SpinWait.SpinUntil(() =>
            {
                int now = Volatile.Read(ref changes);
                bool settled = now > 0 && now == seen && ready();
                seen = now;
                if (!settled)
                {
                    Thread.Sleep(200);
                }
                return settled;
            }, 10000));
            vm.PropertyChanged -= handler;
        }
    }
}
