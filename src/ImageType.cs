using System.Drawing.Imaging;

namespace SolreVex
{
	internal partial class ImageView
	{
		internal partial struct ImageType
		{
			/// <summary>
			/// Fills the format table in the order of the save dialog's filter, and fmtFilter from
			/// the entries' filter strings. The table is built once; later calls leave it as it is.
			/// </summary>
			internal static void InitFormats()
			{
				if (fmt != null) return;
				fmt = new ImageType[] {
										  new ImageType(ImageFormat.Jpeg, "jpg", "JPEG"),
										  new ImageType(ImageFormat.Bmp, "bmp", "Bitmap"),
										  new ImageType(ImageFormat.Png, "png", "PNG"),
										  new ImageType(ImageFormat.Icon, "ico", "Icon")};
				string[] filters = new string[fmt.Length];
				for (int i = 0; i < fmt.Length; i++)
				{
					filters[i] = fmt[i].filter;
				}
				fmtFilter = string.Join("|", filters);
			}
		}
	}
}
