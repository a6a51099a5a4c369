/*
 * Accepts two null-terminated UTF-16 path pointers from native callers and passes them as strings
 * to PngEditorCore.CopyProperties, returning false if either pointer is null.
 */
using System.Runtime.InteropServices;

internal class Module1
{
    /// <summary>
    /// The result is marshalled as a one-byte value for unmanaged callers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CopyPNGMetaProperties(char* inFile, char* outFile)
    {
        if (inFile != null && outFile != null)
        {
            PNG_EDITOR.PngEditorCore pngEditorCore = new PNG_EDITOR.PngEditorCore();
            // new string(char*) reads up to the first null character.
            string inPath = new string(inFile);
            string outPath = new string(outFile);
            if (pngEditorCore != null)
            {
                if (inPath != null)
                {
                    if (outPath != null)
                    {
                        return pngEditorCore.CopyProperties(inPath, outPath);
                    }
                    return false;
                }
                return false;
            }
            return false;
        }
        return false;
    }
}
