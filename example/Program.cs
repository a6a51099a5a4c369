using System;

// Copies the metadata of the first PNG onto the second: Example saved.png new.png
internal class Program
{
    private static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.WriteLine("usage: Example saved.png new.png");
            return 1;
        }
        bool copied = new PNG_EDITOR.PngEditorCore().CopyProperties(args[0], args[1]);
        Console.WriteLine(copied ? "copied" : "not copied");
        return copied ? 0 : 1;
    }
}
