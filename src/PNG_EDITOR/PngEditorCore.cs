/*
 * Copies the first-frame metadata of one PNG onto another PNG. Both files are decoded fully into
 * memory and closed, then the output file is recreated with its own first frame re-encoded under
 * the input's metadata. The output file must already exist, since it is first opened with
 * FileMode.Open.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;

namespace PNG_EDITOR
{
public class PngEditorCore
{
	// Copy the saved PNG image properties to the new PNG image
    [return: MarshalAs(UnmanagedType.U1)]
    public bool CopyProperties(string inFile, string outFile)
    {
	   Stream input = new FileStream(inFile, FileMode.Open, FileAccess.Read, FileShare.Read);

	   if (input == null)
	   {
       return false;
	   }

	   Stream output;
	   try
	   {
	       output = new FileStream(outFile, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
	   }
	   catch
	   {
	       // Close the input before the failure to open the output propagates.
	       input.Close();
	       throw;
	   }
	   if (output == null)
	   {
		   input.Close();
		   return false;
	   }
	   PngBitmapDecoder decoderOutput;
	   PngBitmapDecoder decoderInput;
	   try
	   {
	       // OnLoad caches the decoded frames, so both streams can be closed in the finally block
	       // and the frames stay readable afterwards.
	       decoderOutput = new PngBitmapDecoder(output, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
	       decoderInput = new PngBitmapDecoder(input, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
	   }
	   finally
	   {
	       output.Close();
	       input.Close();
	   }

	   if (decoderOutput != null && decoderInput != null)
	   {
	        BitmapFrame frameOut = decoderOutput.Frames[0]; // Get copy of the output PNG
	        BitmapFrame frameIn  = decoderInput.Frames[0];

			if (frameOut != null && frameIn != null)
			{
				bool result = false;
				// Clones the metadata so the new frame has its own copy rather than the input
				// frame's.
				BitmapMetadata copiedMetaData = (BitmapMetadata)frameIn.Metadata.Clone();

		         if (copiedMetaData != null)
				 {
				   // FileMode.Create truncates the output file; this works only because its pixels
				   // were already cached above.
				   FileStream newOut = new FileStream(outFile, FileMode.Create);

				   if (newOut != null)
				   {
				      try
				      {
			             PngBitmapEncoder encoder = new PngBitmapEncoder();
					     if (encoder != null)
					     {
						     // Add new frame with the old PNG metadata
						     encoder.Frames.Add(
						     BitmapFrame.Create(frameOut, frameOut.Thumbnail, copiedMetaData, frameOut.ColorContexts));

						     encoder.Save(newOut);  // Save it
						     result = true;
			             }
				      }
				      finally
				      {
						 newOut.Close();
				      }
				   }
				 }
				 return result;
	        }
	        return false;
		}
        return false;
     }
 }
}
