/*
 * Converts System.Drawing images to NSImage and captures the main screen through CoreGraphics
 * functions bound by P/Invoke. The conversions encode the image to PNG in a memory stream and
 * decode it as an NSImage. The screenshot methods wrap the native CGImageRef in a managed CGImage
 * and then release the native reference themselves.
 */
using AppKit;
using Foundation;
using System;
using System.IO;
using AlveNix.Cag.Core.Agent;
using CoreGraphics;
using ImageIO;
using MobileCoreServices;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Drawing;

namespace Tray_Mac
{
	public static class ImageManipulation
    {
		/// <summary>
		/// The create calls return a CGImageRef that the caller owns and must release with
		/// CGImageRelease.
		/// </summary>
		[DllImport("/System/Library/Frameworks/ApplicationServices.framework/Versions/A/Frameworks/CoreGraphics.framework/CoreGraphics")]
		extern static IntPtr CGDisplayCreateImage(uint displayID);
		[DllImport("/System/Library/Frameworks/ApplicationServices.framework/Versions/A/Frameworks/CoreGraphics.framework/CoreGraphics")]
		extern static IntPtr CGWindowListCreateImage(CGRect screenBounds, CGWindowListOption windowOption, uint windowID, CGWindowImageOption imageOption);
		[DllImport("/System/Library/Frameworks/ApplicationServices.framework/Versions/A/Frameworks/CoreGraphics.framework/CoreGraphics")]
		extern static void CGImageRelease(IntPtr image);

		/// <summary>
		/// Extension method that round-trips the icon through PNG. Setting Size only changes the
		/// display size (16x16 by default) and does not resample pixels. A null icon returns null.
		/// </summary>
		public static NSImage IconToNSImage (this System.Drawing.Icon icon, float width = 16, float height = 16)
		{
			if (icon == null) {
				return null;
			}

			using (MemoryStream ms = new MemoryStream ()) {
				icon.ToBitmap().Save (ms, System.Drawing.Imaging.ImageFormat.Png);
				ms.Position = 0;
				NSImage nsImage = NSImage.FromStream (ms);
				nsImage.Size = new CGSize (width,height);
				return nsImage;
			}

		}

		/// <summary>
		/// Unlike IconToNSImage, this resamples pixels to width by height before encoding, and
		/// fractional sizes truncate, so 176.7 becomes 176. A null image returns null.
		/// </summary>
		public static NSImage ImageToNSImage (this System.Drawing.Image image, float width = 176, float height = 176)
		{
			using (new NSAutoreleasePool ())
			{
				if (image == null )
				{
					return null;
				}

				using (MemoryStream ms = new MemoryStream ()) {

					System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap (image, (int)width, (int)height);
					bitmap.Save (ms, System.Drawing.Imaging.ImageFormat.Png);

					ms.Position = 0;
					NSImage nsImage = NSImage.FromStream (ms);
					nsImage.Size = new CGSize (width, height);
					return nsImage;
				}
			}
		}

		public static NSImage TakeScreenshot()
		{
			var screenSize = new CoreGraphics.CGRect (NSScreen.MainScreen.Frame.X, NSScreen.MainScreen.Frame.Y, NSScreen.MainScreen.Frame.Width, NSScreen.MainScreen.Frame.Height);
            // With the All option the window ID is ignored, so 0 is passed.
            IntPtr cgImageRef = CGWindowListCreateImage(screenSize, CGWindowListOption.All, 0, CGWindowImageOption.Default);
			var cgImage = new CoreGraphics.CGImage (cgImageRef);
			NSImage newImage = new NSImage (cgImage, screenSize.Size);
			// The native reference from the create call is released once the image has been
			// wrapped into the NSImage.
			CGImageRelease (cgImageRef);

            return newImage;
		}

		public static void TakeScreenshotAndSaveToDisk(string path)
		{
			// Fix NSBitmapImageRef missing memory warning
			using (new NSAutoreleasePool ())
			{
				var screenSize = new CoreGraphics.CGRect(NSScreen.MainScreen.Frame.X, NSScreen.MainScreen.Frame.Y, NSScreen.MainScreen.Frame.Width, NSScreen.MainScreen.Frame.Height);

				// OnScreenAboveWindow with window ID 0 captures every on-screen window within the
				// rectangle.
				IntPtr cgImageRef = CGWindowListCreateImage(screenSize, CGWindowListOption.OnScreenAboveWindow, 0, CGWindowImageOption.Default);
                var cgImage = new CoreGraphics.CGImage(cgImageRef);

				// The path is taken as a file path to a non-directory, not as a URL string.
				NSUrl outputFileLocation = new NSUrl (path, false);

				CGDataConsumer consumer = new CGDataConsumer (outputFileLocation);
                // Writes one JPEG image to the file. Close finalises the output, so the disposals
                // must come after it.
                CGImageDestination dest = CGImageDestination.Create(consumer, UTType.JPEG, 1, null);
				dest.AddImage (cgImage.Clone (), null);
                dest.Close();
                dest.Dispose();
				consumer.Dispose ();
				outputFileLocation.Dispose ();
                cgImage.Dispose();
				CGImageRelease (cgImageRef);

				screenSize = CGRect.Null;
			}
		}
	}
}
