/*
 * Tests the PNG metadata copy exposed as Module1.CopyPNGMetaProperties, which takes paths as
 * pinned char pointers, and its PngEditorCore.CopyProperties wrapper. The main test writes
 * throwaway PNGs to temp files with WPF imaging, runs the copy, and decodes the output to check
 * that the input's tEXt description arrived while the output kept its own pixels. WPF tests use
 * WindowsFact so they skip elsewhere.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Xunit;

public sealed class WindowsFactAttribute : FactAttribute
{
    public WindowsFactAttribute()
    {
        // Setting Skip in the constructor marks every test carrying this attribute as skipped off
        // Windows.
        if (Environment.OSVersion.Platform != PlatformID.Win32NT)
        {
            Skip = "WPF runs on Windows only";
        }
    }
}

public class Module1Tests
{
    [Fact]
    public unsafe void NullPathAnswersFalseAndLeavesFileAlone()
    {
        string path = Path.GetTempFileName();
        File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
        // fixed pins the string so its characters can be passed as a char pointer valid only
        // inside this block.
        fixed (char* p = path)
        {
            Assert.False(Module1.CopyPNGMetaProperties(null, p));
            Assert.False(Module1.CopyPNGMetaProperties(p, null));
        }
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(path));
        File.Delete(path);
    }

    [WindowsFact]
    public unsafe void CopiesFirstFrameMetadataOntoOutput()
    {
        string inPath = Path.GetTempFileName();
        string outPath = Path.GetTempFileName();
        WritePng(inPath, 2, "saved");
        // Widths 2 and 3 tell the files apart: the output must keep width 3 while gaining the
        // input's description.
        WritePng(outPath, 3, null);
        fixed (char* a = inPath, b = outPath)
        {
            Assert.True(Module1.CopyPNGMetaProperties(a, b));
        }
        using (Stream stream = File.OpenRead(outPath))
        {
            BitmapFrame frame = new PngBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad).Frames[0];
            Assert.Equal(3, frame.PixelWidth);
            Assert.Equal("saved", ((BitmapMetadata)frame.Metadata).GetQuery("/tEXt/{str=Description}"));
        }
        File.Delete(outPath);
        // A missing output throws, and the input must be closed again, or deleting it fails.
        Assert.Throws<FileNotFoundException>(() => new PNG_EDITOR.PngEditorCore().CopyProperties(inPath, outPath));
        File.Delete(inPath);
    }

    // Writes a one-row gray PNG; a description, when given, goes in a tEXt entry.
    private static void WritePng(string path, int width, string description)
    {
        BitmapMetadata metadata = null;
        if (description != null)
        {
            metadata = new BitmapMetadata("png");
            metadata.SetQuery("/tEXt/{str=Description}", description);
        }
        // Gray8 uses one byte per pixel, so the stride equals the width and a width-byte buffer
        // fills the single row.
        BitmapSource pixels = BitmapSource.Create(width, 1, 96, 96, PixelFormats.Gray8, null, new byte[width], width);
        PngBitmapEncoder encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(pixels, null, metadata, null));
        using (Stream stream = File.Create(path))
        {
            encoder.Save(stream);
        }
    }
}
