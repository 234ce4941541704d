// Strongly typed access to Resources.resx, in the form Visual Studio's ResXFileCodeGenerator writes.
// The images and icons in Resources.resx are blank placeholders.
namespace Eisei.Properties
{
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new global::System.Resources.ResourceManager("Eisei.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		internal static global::System.Drawing.Bitmap beforeAfterArrow { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("beforeAfterArrow"); } }

		internal static global::System.Drawing.Bitmap locator { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("locator"); } }

		internal static global::System.Drawing.Bitmap Open { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Open"); } }

		internal static global::System.Drawing.Bitmap Save { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Save"); } }

		internal static global::System.Drawing.Bitmap Close { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Close"); } }

		internal static global::System.Drawing.Bitmap Level { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Level"); } }

		internal static global::System.Drawing.Bitmap Slice { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Slice"); } }

		internal static global::System.Drawing.Bitmap Trim { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Trim"); } }

		internal static global::System.Drawing.Bitmap Ana { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Ana"); } }

		internal static global::System.Drawing.Bitmap mark { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("mark"); } }

		internal static global::System.Drawing.Bitmap Print { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Print"); } }

		internal static global::System.Drawing.Bitmap LoupeN { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("LoupeN"); } }

		internal static global::System.Drawing.Bitmap LoupeP { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("LoupeP"); } }

		internal static global::System.Drawing.Bitmap buttonRight { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("buttonRight"); } }

		internal static global::System.Drawing.Bitmap batsu { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("batsu"); } }

		internal static global::System.Drawing.Bitmap maru { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("maru"); } }

		internal static global::System.Drawing.Icon ColorIconGreen { get { return (global::System.Drawing.Icon)ResourceManager.GetObject("ColorIconGreen"); } }

		internal static global::System.Drawing.Icon ColorIconGray { get { return (global::System.Drawing.Icon)ResourceManager.GetObject("ColorIconGray"); } }
	}
}
