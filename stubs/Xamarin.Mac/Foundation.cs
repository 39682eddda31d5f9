// Headless stand-in for Xamarin.Mac's Foundation and ObjCRuntime namespaces: only the members Tray_Mac calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace ObjCRuntime
{
	public class Selector
	{
		public Selector (string name)
		{
			Name = name;
		}

		public string Name { get; }
	}
}

namespace Foundation
{
	public class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	public class ExportAttribute : Attribute
	{
		public ExportAttribute (string selector = null)
		{
			Selector = selector;
		}

		public string Selector { get; }
	}

	public class OutletAttribute : ExportAttribute
	{
	}

	public class ActionAttribute : ExportAttribute
	{
		public ActionAttribute (string selector) : base (selector)
		{
		}
	}

	public class NSObject : IDisposable
	{
		public NSObject ()
		{
		}

		protected NSObject (IntPtr handle)
		{
		}

		public virtual void AwakeFromNib ()
		{
		}

		// The stand-in has one thread of UI: the action runs at once.
		public void InvokeOnMainThread (Action action) => action ();

		public void Dispose ()
		{
		}

		// Sends an Objective-C message to the method that exports it.
		internal void Send (string selector, params object[] args)
		{
			var method = GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.First (m => m.GetCustomAttributes<ExportAttribute> ().Any (e => e.Selector == selector));
			method.Invoke (this, args);
		}
	}

	public class NSCoder : NSObject
	{
	}

	public class NSNotification : NSObject
	{
	}

	public class NSAutoreleasePool : NSObject
	{
	}

	public class NSString : NSObject
	{
		readonly string value;

		public NSString (string value)
		{
			this.value = value;
		}

		public static explicit operator NSString (string value) => new NSString (value);

		public override string ToString () => value;
		public override bool Equals (object other) => other is NSString s && s.value == value;
		public override int GetHashCode () => value.GetHashCode ();
	}

	public class NSDictionary : NSObject
	{
		internal readonly Dictionary<NSObject, NSObject> Items = new Dictionary<NSObject, NSObject> ();

		public static NSDictionary FromObjectsAndKeys (NSObject[] objects, NSObject[] keys)
		{
			var dictionary = new NSDictionary ();
			for (int i = 0; i < keys.Length; i++)
				dictionary.Items [keys [i]] = objects [i];
			return dictionary;
		}
	}

	public class NSMutableDictionary : NSDictionary
	{
		public void Add (NSObject key, NSObject value) => Items [key] = value;
	}

	public struct NSRange
	{
		public NSRange (nint location, nint length)
		{
			Location = location;
			Length = length;
		}

		public nint Location { get; }
		public nint Length { get; }
	}

	public class NSAttributedString : NSObject
	{
		public NSAttributedString (string value)
		{
			Value = value;
		}

		public string Value { get; }
		public nint Length => Value.Length;

		// Each attribute with the range it covers.
		public List<Tuple<NSRange, NSObject, NSObject>> Attributes { get; } = new List<Tuple<NSRange, NSObject, NSObject>> ();
	}

	public class NSMutableAttributedString : NSAttributedString
	{
		public NSMutableAttributedString (string value) : base (value)
		{
		}

		public void AddAttribute (NSString name, NSObject value, NSRange range) => Attributes.Add (Tuple.Create (range, (NSObject)name, value));

		public void AddAttributes (NSDictionary attributes, NSRange range)
		{
			foreach (var pair in attributes.Items)
				Attributes.Add (Tuple.Create (range, pair.Key, pair.Value));
		}
	}

	public class NSUrl : NSObject
	{
		public NSUrl (string path, bool isDirectory)
		{
			Path = path;
		}

		public string Path { get; }
	}

	// The bundle is the program's folder; strings come from en.lproj/<table>.strings, or <table>.strings in a .lproj bundle.
	public class NSBundle : NSObject
	{
		Dictionary<string, string> strings;

		NSBundle (string path)
		{
			ResourcePath = path;
		}

		public static NSBundle MainBundle { get; } = new NSBundle (AppDomain.CurrentDomain.BaseDirectory);

		public string ResourcePath { get; }

		public static NSBundle FromPath (string path) => Directory.Exists (path) ? new NSBundle (path) : null;

		public string PathForResource (string name, string type)
		{
			var path = System.IO.Path.Combine (ResourcePath, name + "." + type);
			return File.Exists (path) || Directory.Exists (path) ? path : null;
		}

		public string LocalizedString (string key, string value, string table)
		{
			if (strings == null) {
				var file = System.IO.Path.Combine (ResourcePath, "en.lproj", (table ?? "Localizable") + ".strings");
				if (!File.Exists (file))
					file = System.IO.Path.Combine (ResourcePath, (table ?? "Localizable") + ".strings");
				strings = new Dictionary<string, string> ();
				if (File.Exists (file))
					foreach (Match m in Regex.Matches (File.ReadAllText (file), @"""((?:[^""\\]|\\.)*)""\s*=\s*""((?:[^""\\]|\\.)*)""\s*;"))
						strings [Regex.Unescape (m.Groups [1].Value)] = Regex.Unescape (m.Groups [2].Value);
			}
			return strings.TryGetValue (key, out var text) ? text : string.IsNullOrEmpty (value) ? key : value;
		}
	}

	// Persisted to NSUserDefaults in the user's application-data folder, one escaped key=value a line.
	public class NSUserDefaults : NSObject
	{
		static readonly string file = System.IO.Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData), "NSUserDefaults");
		readonly Dictionary<string, string> values = new Dictionary<string, string> ();

		public static NSUserDefaults StandardUserDefaults { get; } = new NSUserDefaults ();

		NSUserDefaults ()
		{
			foreach (var line in File.Exists (file) ? File.ReadAllLines (file) : new string [0])
				values [Uri.UnescapeDataString (line.Split ('=') [0])] = Uri.UnescapeDataString (line.Split ('=') [1]);
		}

		public NSObject this [string key] => values.TryGetValue (key, out var value) ? new NSString (value) : null;

		public void SetString (string value, string defaultName)
		{
			lock (values) {
				values [defaultName] = value;
				Directory.CreateDirectory (System.IO.Path.GetDirectoryName (file));
				File.WriteAllLines (file, values.Select (pair => Uri.EscapeDataString (pair.Key) + "=" + Uri.EscapeDataString (pair.Value)));
			}
		}
	}

	public enum AEEventClass : uint
	{
		Internet = 0x4755524c // 'GURL'
	}

	public enum AEEventID : uint
	{
		GetUrl = 0x4755524c // 'GURL'
	}

	public class NSAppleEventDescriptor : NSObject
	{
		internal readonly Dictionary<uint, NSAppleEventDescriptor> Parameters = new Dictionary<uint, NSAppleEventDescriptor> ();

		public string StringValue { get; internal set; }

		public NSAppleEventDescriptor ParamDescriptorForKeyword (uint keyword) => Parameters [keyword];
	}

	public class NSAppleEventManager : NSObject
	{
		readonly Dictionary<Tuple<AEEventClass, AEEventID>, Tuple<NSObject, ObjCRuntime.Selector>> handlers = new Dictionary<Tuple<AEEventClass, AEEventID>, Tuple<NSObject, ObjCRuntime.Selector>> ();

		public static NSAppleEventManager SharedAppleEventManager { get; } = new NSAppleEventManager ();

		public void SetEventHandler (NSObject handler, ObjCRuntime.Selector handleEventSelector, AEEventClass eventClass, AEEventID eventID)
		{
			handlers [Tuple.Create (eventClass, eventID)] = Tuple.Create (handler, handleEventSelector);
		}

		internal void Dispatch (AEEventClass eventClass, AEEventID eventID, NSAppleEventDescriptor descriptor)
		{
			if (handlers.TryGetValue (Tuple.Create (eventClass, eventID), out var handler))
				handler.Item1.Send (handler.Item2.Name, descriptor, new NSAppleEventDescriptor ());
		}
	}
}
