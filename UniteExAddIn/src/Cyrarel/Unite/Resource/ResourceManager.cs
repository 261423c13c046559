/*
 * Loads images embedded as manifest resources. LoadBitmap reads the named resource from the
 * assembly that defines this instance's runtime type. LoadBmpFromResource converts that bitmap to
 * an IPictureDisp and returns null when no bitmap could be loaded.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using stdole;

namespace Cyrarel.Unite.Resource
{
	public class ResourceManager
	{
		public ResourceManager()
		{
		}

		public Bitmap LoadBitmap(string imageName)
		{
			Bitmap myBitmap = null;
			try
			{
				// If any step throws, for example because the name does not match a resource, the
				// exception is swallowed and the caller gets null.
				Assembly thisExe = System.Reflection.Assembly.GetAssembly(this.GetType());
				Stream myStream = thisExe.GetManifestResourceStream(imageName);
				myBitmap = new Bitmap(myStream);
			}
			catch(Exception)
			{}
			return myBitmap;
		}

		public IPictureDisp LoadBmpFromResource(string bmpName)
		{
			Bitmap myBitmap = LoadBitmap(bmpName);
			if (myBitmap != null)
			{
				// The picture holds its own copy, so the bitmap is released here.
				IPictureDisp picture = ImageHelper.ImageToIpicture(myBitmap);
				myBitmap.Dispose();
				return picture;
			}
			else
			{
				return null;
			}
		}
	}
}
