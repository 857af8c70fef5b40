// Replacement for the Windows Script Host object model's shortcut API (IWshRuntimeLibrary, a COM
// library that is not here). Save writes the shortcut file holding its target path. Only the
// members that TomatoCF calls.

using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }

        void Save();
    }

    public class WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    class WshShortcut : IWshShortcut
    {
        private readonly string mFullName;

        public WshShortcut(string fullName)
        {
            mFullName = fullName;
        }

        public string TargetPath { get; set; }

        public void Save()
        {
            File.WriteAllText(mFullName, TargetPath);
        }
    }
}
