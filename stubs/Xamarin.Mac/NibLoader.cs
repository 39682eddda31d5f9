// Headless stand-in for Cocoa's nib loading: reads <name>.xib (Interface Builder's XML) from the bundle,
// creates each object (custom classes found by [Register], windows through their initWithCoder:
// constructor), sets frames, titles and texts, connects outlets and actions, then sends AwakeFromNib
// and shows the windows that are visible at launch.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using CoreGraphics;
using Foundation;

namespace AppKit
{
	static class NibLoader
	{
		static readonly Dictionary<string, Type> classes = new Dictionary<string, Type> {
			{ "customObject", typeof (NSObject) }, { "window", typeof (NSWindow) }, { "view", typeof (NSView) },
			{ "scrollView", typeof (NSView) }, { "clipView", typeof (NSView) }, { "box", typeof (NSBox) },
			{ "button", typeof (NSButton) }, { "textField", typeof (NSTextField) }, { "imageView", typeof (NSImageView) },
			{ "segmentedControl", typeof (NSSegmentedControl) }, { "progressIndicator", typeof (NSProgressIndicator) },
			{ "tableView", typeof (NSTableView) }, { "tableColumn", typeof (NSTableColumn) }
		};

		static Type Registered (string name) => AppDomain.CurrentDomain.GetAssemblies ()
			.SelectMany (assembly => { try { return assembly.GetTypes (); } catch (ReflectionTypeLoadException) { return new Type [0]; } })
			.First (type => type.GetCustomAttribute<RegisterAttribute> (false)?.Name == name);

		static NSObject Create (Type type)
		{
			var coder = type.GetConstructor (new [] { typeof (NSCoder) });
			return (NSObject)(coder != null ? coder.Invoke (new object [] { new NSCoder () }) : Activator.CreateInstance (type, true));
		}

		static string Attr (XElement element, string name) => element?.Attribute (name)?.Value;

		static CGRect Rect (XElement element)
		{
			var rect = element.Elements ("rect").First (r => Attr (r, "key") == "frame" || Attr (r, "key") == "contentRect");
			Func<string, double> value = name => double.Parse (Attr (rect, name), System.Globalization.CultureInfo.InvariantCulture);
			return new CGRect (value ("x"), value ("y"), value ("width"), value ("height"));
		}

		static PropertyInfo Property (Type type, string name)
		{
			for (; type != null; type = type.BaseType) {
				var property = type.GetProperty (name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
				if (property != null && property.CanWrite)
					return property;
			}
			throw new InvalidOperationException (name + " is not an outlet of " + type);
		}

		public static void Load (string nibName, NSObject owner)
		{
			var nib = XDocument.Load (Path.Combine (NSBundle.MainBundle.ResourcePath, nibName + ".xib"));
			var objects = new Dictionary<string, NSObject> { { "-2", owner }, { "-3", NSApplication.SharedApplication } };
			var created = new List<NSObject> ();
			Func<XElement, XElement> objectOf = element => element.Ancestors ().First (a => objects.ContainsKey (Attr (a, "id") ?? ""));

			foreach (var element in nib.Descendants ().Where (e => classes.ContainsKey (e.Name.LocalName) && Attr (e, "id") != "-1" && !objects.ContainsKey (Attr (e, "id")))) {
				var customClass = Attr (element, "customClass");
				var item = Create (customClass != null ? Registered (customClass) : classes [element.Name.LocalName]);
				objects [Attr (element, "id")] = item;
				created.Add (item);

				var cell = element.Elements ().FirstOrDefault (e => Attr (e, "key") == "cell" || Attr (e, "key") == "headerCell");
				if (item is NSWindow window) {
					window.Frame = Rect (element);
					window.Title = Attr (element, "title") ?? "";
				} else if (item is NSView view) {
					view.Frame = Rect (element);
					view.Hidden = Attr (element, "hidden") == "YES";
					if (Attr (element.Element ("autoresizingMask"), "flexibleMinY") == "YES")
						view.AutoresizingMask = NSViewResizingMask.MinYMargin;
					var parent = objects [Attr (objectOf (element), "id")];
					if (parent is NSWindow parentWindow && Attr (element, "key") == "contentView")
						parentWindow.ContentView = view;
					else
						((NSView)parent).AddSubview (view);
				} else if (item is NSTableColumn column) {
					column.Title = Attr (cell, "title");
					((NSTableView)objects [Attr (objectOf (element), "id")]).columns.Add (column);
				}
				if (item is NSButton button)
					button.Title = Attr (cell, "title") ?? "";
				else if (item is NSTextField field)
					field.StringValue = Attr (cell, "title") ?? "";
				else if (item is NSSegmentedControl segmented)
					foreach (var segment in cell.Descendants ("segment")) {
						if (Attr (segment, "selected") == "YES")
							segmented.SelectedSegment = segmented.labels.Count;
						segmented.labels.Add (Attr (segment, "label") ?? "");
					}
			}

			foreach (var connection in nib.Descendants ("connections").Elements ()) {
				var source = objects [Attr (objectOf (connection), "id")];
				var destination = objects [Attr (connection, Attr (connection, "destination") != null ? "destination" : "target")];
				if (connection.Name.LocalName == "outlet")
					Property (source.GetType (), Attr (connection, "property")).SetValue (source, destination);
				else {
					((NSControl)source).Target = destination;
					((NSControl)source).Action = Attr (connection, "selector");
				}
			}

			owner.AwakeFromNib ();
			foreach (var item in created)
				item.AwakeFromNib ();
			foreach (var window in nib.Descendants ("window").Where (w => Attr (w, "visibleAtLaunch") != "NO"))
				((NSWindow)objects [Attr (window, "id")]).MakeKeyAndOrderFront (owner);
		}
	}
}
