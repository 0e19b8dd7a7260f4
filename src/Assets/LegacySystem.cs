namespace LegacySystem.IO
{
    using System.IO;

    public class File
    {
    }
}
