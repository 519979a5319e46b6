/*
 * Writes bytes to a file, deleting any existing file first.
 */
using System.IO;

public class FileTool
{
    public static void CreateFile(string filePath, byte[] byteList)
    {
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }
        using (Stream stream = new FileInfo(filePath).Create())
        {
            // A null byteList throws here, leaving an empty new file.
            stream.Write(byteList, 0, byteList.Length);
        }
    }
}
