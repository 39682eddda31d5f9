// Headless stand-in for Xamarin.Mac's System.nfloat, CoreGraphics, ImageIO and MobileCoreServices:
// only the members Tray_Mac calls. A CGImage handle is what the screen-capture stand-in
// (stubs/CoreGraphics) returns: two 32-bit integers, the width and the height.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Foundation;

namespace System
{
	public struct nfloat
	{
		readonly double v; // Mono's native-types intrinsics look for this field by name

		public nfloat (double value)
		{
			v = value;
		}

		public static implicit operator nfloat (double value) => new nfloat (value);
		public static explicit operator double (nfloat value) => value.v;
		public static nfloat operator + (nfloat a, nfloat b) => a.v + b.v;
		public static nfloat operator - (nfloat a, nfloat b) => a.v - b.v;
		public override string ToString () => v.ToString ();
	}
}

namespace CoreGraphics
{
	public struct CGPoint
	{
		public CGPoint (nfloat x, nfloat y)
		{
			X = x;
			Y = y;
		}

		public nfloat X { get; }
		public nfloat Y { get; }
	}

	public struct CGSize
	{
		public CGSize (nfloat width, nfloat height)
		{
			Width = width;
			Height = height;
		}

		public nfloat Width { get; }
		public nfloat Height { get; }
	}

	[StructLayout (LayoutKind.Sequential)]
	public struct CGRect
	{
		readonly nfloat x, y, width, height;

		public CGRect (nfloat x, nfloat y, nfloat width, nfloat height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public static readonly CGRect Null = new CGRect (double.PositiveInfinity, double.PositiveInfinity, 0, 0);

		public nfloat X => x;
		public nfloat Y => y;
		public nfloat Width => width;
		public nfloat Height => height;
		public CGSize Size => new CGSize (width, height);
	}

	public enum CGWindowListOption : uint
	{
		All = 0,
		OnScreenAboveWindow = 2
	}

	public enum CGWindowImageOption : uint
	{
		Default = 0
	}

	public class CGImage : NSObject
	{
		public CGImage (IntPtr handle) : this (Marshal.ReadInt32 (handle), Marshal.ReadInt32 (handle, 4))
		{
		}

		CGImage (nint width, nint height)
		{
			Width = width;
			Height = height;
		}

		public nint Width { get; }
		public nint Height { get; }

		public CGImage Clone () => new CGImage (Width, Height);
	}

	public class CGDataConsumer : NSObject
	{
		public CGDataConsumer (NSUrl url)
		{
			Url = url;
		}

		internal NSUrl Url { get; }
	}
}

namespace MobileCoreServices
{
	public static class UTType
	{
		public static string JPEG => "public.jpeg";
	}
}

namespace ImageIO
{
	using CoreGraphics;

	// Writes each added image as a blank bitmap of its size, in the destination's type.
	public class CGImageDestination : NSObject
	{
		readonly CGDataConsumer consumer;
		readonly string type;
		readonly List<CGImage> images = new List<CGImage> ();

		CGImageDestination (CGDataConsumer consumer, string type)
		{
			this.consumer = consumer;
			this.type = type;
		}

		public static CGImageDestination Create (CGDataConsumer consumer, string typeIdentifier, int imageCount, NSDictionary options) => new CGImageDestination (consumer, typeIdentifier);

		public void AddImage (CGImage image, NSDictionary properties) => images.Add (image);

		public bool Close ()
		{
			foreach (var image in images)
				using (var bitmap = new Bitmap ((int)image.Width, (int)image.Height))
					bitmap.Save (consumer.Url.Path, type == MobileCoreServices.UTType.JPEG ? ImageFormat.Jpeg : ImageFormat.Png);
			return images.Count > 0;
		}
	}
}
