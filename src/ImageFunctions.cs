/*
 * Static helpers that change image files in place. thumb writes a scaled copy next to the source,
 * with the size and name prefix taken from GlobalOptions, so those settings should be loaded
 * before it is called. Rotate90 re-encodes the file through the JPEG encoder that GetEncoderInfo
 * looks up, then replaces the original.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace SolreVex
{
	internal class  ImageFunctions
	{
		public static void thumb(string fileName)
		{	
			
			double ratio = 1;
			using (System.Drawing.Image image = System.Drawing.Image.FromFile(Path.GetFullPath(fileName)))
			{
				ImageFormat format = image.RawFormat;
				
				double imageWidth	= image.Width;
				double imageHeight	= image.Height;
				ratio				= imageWidth/imageHeight;
				
				int newWidth  = GlobalOptions.THUMBWIDTH;
				int newHeight = GlobalOptions.THUMBHEIGHT;
				

				// Fits the image inside the configured box while keeping its aspect ratio. An
				// 800x600 image (ratio 1.33) in a 64x64 box keeps the width, giving 64x48. A
				// 600x800 image (ratio 0.75) keeps the height, giving 48x64.
				if ((double)newWidth/(double)newHeight > ratio)
				{
					newWidth=(int) (newHeight * ratio);
				}
				else
				{
					newHeight=(int) (newWidth / ratio);
				}					
				// GetThumbnailImage requires this delegate, and it always returns false.
				System.Drawing.Image.GetThumbnailImageAbort myCallback = new System.Drawing.Image.GetThumbnailImageAbort(ThumbnailCallback);
					
				System.Drawing.Image myThumbnail = image.GetThumbnailImage(newWidth, newHeight, myCallback, IntPtr.Zero);
				
				string file=VelvoTor.GetFileName(fileName);
				string path=Path.GetDirectoryName(fileName);
				// Any earlier thumbnail with the same name is deleted first. The new one is saved
				// in the source's own format.
				string saveName=path+"\\"+GlobalOptions.THUMBPRAEFIX+file;
				File.Delete(saveName);
				myThumbnail.Save(Path.GetFullPath(saveName),format);
				myThumbnail.Dispose();
			}
					
		}
		
		public static bool ThumbnailCallback() 
		{
			return false;
		}		

		/// <summary>
		/// The picture is re-encoded as JPEG with the Transformation parameter TransformRotate90, written to
		/// a ".temp" file, and then moved over the original. The source image is disposed before
		/// the delete because FromFile keeps the file locked.
		/// </summary>
		public static void Rotate90(string fileName)
		{					
			string savefilename;
			Encoder enc = Encoder.Transformation;
			EncoderParameters parms = new EncoderParameters(1);
			EncoderParameter parm;
			// Null when no installed encoder reports "image/jpeg".
			ImageCodecInfo ImageEncoder = GetEncoderInfo("image/jpeg");
			Image image = Image.FromFile(Path.GetFullPath(fileName));
			try
			{
				savefilename = VelvoTor.GetFileName(fileName) + ".temp";

				parm = new EncoderParameter(enc,(long) EncoderValue.TransformRotate90);
				parms.Param[0] = parm;
				image.Save(savefilename, ImageEncoder, parms);
			}
			finally
			{
				if (image != null)
					image.Dispose();
			}
			File.Delete(fileName);
			File.Move(savefilename,fileName);						
		}
		/// <summary>
		/// A linear search over the installed encoders for an exact MIME match. It returns null
		/// when none matches.
		/// </summary>
		private static ImageCodecInfo GetEncoderInfo(String mimeType)
		{
			int j;
			ImageCodecInfo[] encoders;
			encoders = ImageCodecInfo.GetImageEncoders();
			for(j = 0; j < encoders.Length; ++j)
			{
				if(encoders[j].MimeType == mimeType)
					return encoders[j];
			}
			return null;
		}
	}
}
