// Stand-in for KDTF.exe, the local structure recogniser that 002 starts (MainWindow.MainTabs.cs)
// with the picture, output file and two model paths (each Base64). It recognises nothing: it
// writes no output and exits with 0, a failure to the caller, for whom only 1 means recognised.
namespace KDTF
{
    static class Program
    {
        static int Main(string[] args)
        {
            return 0;
        }
    }
}
