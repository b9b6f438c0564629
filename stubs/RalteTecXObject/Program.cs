// Stand-in for RalteTecXObject.exe, the OLE object server that 002 starts (OLE/KDXOUtil.cs) with
// the path of a .kdxo file, to offer it to other programs as an embedded object. There is no OLE
// server here: it takes the path, offers nothing and exits, so the caller goes on to delete the
// .kdxo file.
namespace RalteTecXObject
{
    static class Program
    {
        static int Main(string[] args)
        {
            return 0;
        }
    }
}
