// Stand-in for the three types of Microsoft.VisualBasic.Forms that the My files use;
// .NET ships that assembly only on Windows. Only the members SptLink calls are here.
namespace Microsoft.VisualBasic.Devices
{
    /// <summary>
    /// Gives a computer object whose file-system proxy reads CurrentDirectory from
    /// Microsoft.VisualBasic.FileIO.FileSystem, the only value SptLink takes from it;
    /// ConsoleApplicationBase here is an empty class, unlike the library's, which has members such
    /// as CommandLineArgs.
    /// </summary>
    public class Computer
    {
        public Microsoft.VisualBasic.MyServices.FileSystemProxy FileSystem
        {
            get
            {
                return new Microsoft.VisualBasic.MyServices.FileSystemProxy();
            }
        }
    }
}

namespace Microsoft.VisualBasic.MyServices
{
    public class FileSystemProxy
    {
        public string CurrentDirectory
        {
            get
            {
                return Microsoft.VisualBasic.FileIO.FileSystem.CurrentDirectory;
            }
        }
    }
}

namespace Microsoft.VisualBasic.ApplicationServices
{
    public class ConsoleApplicationBase
    {
    }
}
