using System;
using System.IO;
using BelbeRio.Base;

namespace TALREVIK.Tests
{
    /// <summary>
    /// Points the program's data folder at a temporary folder before a test touches it.
    /// </summary>
    internal static class TestEnvironment
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "talrevik.tests." + Guid.NewGuid().ToString("N"));

        static TestEnvironment()
        {
            Directory.CreateDirectory(Root);
            GlobalObjects.DataFolder = Path.Combine(Root, "Data");
            AppDomain.CurrentDomain.DomainUnload += (s, e) => Directory.Delete(Root, true);
        }

        public static void Init()
        {
        }

        public static string NewFolder()
        {
            string sFolder = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sFolder);
            return sFolder;
        }
    }
}
