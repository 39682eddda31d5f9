/*
 * Builds and drives a support-request form window: AwakeFromNib localizes and brands the labels,
 * applies each field's mandatory or hidden option from the brand settings, stacks the visible
 * sections and resizes the window, then prefills the contact fields from user defaults. Up to
 * three screenshot paths live in imagePaths, and adding or removing one re-runs
 * SetImagesAndControls and then the label and layout pass, in that order, because the layout reads
 * the screenshot box height that the first one sets. Submitting validates required fields, saves
 * the contact fields and hands the work to background workers that read the images, build and send
 * the ticket through guiService, and poll for it while a progress window shows the outcome on the
 * main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using AlveNix.Cag.Core.Agent;
using System.Drawing.Imaging;
using NLog;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Foundation;
using Mono.Posix;
using AppKit;
using CoreGraphics;

namespace Tray_Mac
{
	public partial class SupportRequestWindow : NSWindow
	{
		// Hack to handle memory leak on image released. https://forums.xamarin.com/discussion/15128/nsimages-leaking some day maybe this will be fixed.
		[DllImport("/System/Library/Frameworks/ApplicationServices.framework/Versions/A/Frameworks/CoreGraphics.framework/CoreGraphics")]
		static extern void CGImageRelease(IntPtr image);
		/// <summary>
		/// Used only from the submit workers, so SetGuiService has to be called before the user can
		/// press submit.
		/// </summary>
		private GuiService guiService;
		/// <summary>
		/// Ordered screenshot paths; index 0 to 2 map to the first, second and third thumbnail
		/// groups, buttons and attachments.
		/// </summary>
		private List<string> imagePaths = new List<string>();
		/// <summary>
		/// Paths passed to AddScreenshot are recorded here as well as in imagePaths; files chosen
		/// through the open panel are recorded only in imagePaths.
		/// </summary>
		private List<string> filesToDelete = new List<string>();
		#region Constructors
		/// <summary>
		/// Option values from the brand settings are compared with these case-insensitively, so
		/// "Mandatory" and "HIDE" match too.
		/// </summary>
		string OptionsMandatory = "mandatory";
		string OptionsHide = "hide";
		/// <summary>
		/// Loaded once per window from the brand directory; its ticket options decide labels,
		/// required checks, visibility and colors.
		/// </summary>
		UIBrand branding = new UIBrand(AlveNix.Cag.Core.Agent.Environment.GetBrandDir());

		// Called when created from unmanaged code
		public SupportRequestWindow (IntPtr handle) : base (handle)
		{
			Initialize ();
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public SupportRequestWindow (NSCoder coder) : base (coder)
		{
			Initialize ();
		}
		
		// Shared initialization code
		void Initialize ()
		{
		}
		#endregion

		/// <summary>
		/// The order matters: SetImagesAndControls sets the screenshot box height before the label
		/// pass measures the boxes to lay them out.
		/// </summary>
		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
			SetImagesAndControls();
			SetRequiredStatusAndVisibilityOfLabels();
			SetFormLogo();
			LoadTicketDetails();
			//After closing the window we need to release all memory
			WillClose += (a, b) =>
			{
				Dispose();
				GC.Collect();
			};
		}

		/// <summary>
		/// Shows the brand's ticket logo, if there is one, and aligns it left only when the
		/// alignment setting is empty or "left"; any other value centers it.
		/// </summary>
		private void SetFormLogo()
		{
			using (new NSAutoreleasePool()) // ARC is required
			{
				var image = branding?.TicketFormLogo;
				if (image != null)
				{
					using (new NSAutoreleasePool()) // ARC is required
					{
						// The source image is converted at its own size and then disposed; caching
						// is turned off on the converted copy.
						imgFormLogo.Image = image.ImageToNSImage(image.Width, image.Height);
						image.Dispose();

						imgFormLogo.Image.CacheMode = NSImageCacheMode.Never;
					}
				}

				var alignment = branding?.TicketLogoPageAlignment;
				if (!string.IsNullOrEmpty(alignment) && !string.Equals(alignment, "left", StringComparison.OrdinalIgnoreCase))
				{
					imgFormLogo.ImageAlignment = NSImageAlignment.Center;
				}
				imgFormLogo.ImageScaling = NSImageScale.ProportionallyUpOrDown;
			}
		}

		/// <summary>
		/// Localizes the labels and segment titles, marks each field as required or optional,
		/// colors the submit button, hides sections set to hide, and then stacks the visible
		/// sections from the bottom up and resizes the window to fit them. It runs again every time
		/// a screenshot is added or removed.
		/// </summary>
		private void SetRequiredStatusAndVisibilityOfLabels()
		{
			// These two lists and labelRequiredStates must keep the same order, because the loop
			// below pairs them by index.
			var labels = new List<NSTextField>() { labelDescription, labelEmail, labelName, labelPhoneNumber, labelSummary, labelScreenshots };

			var labelNames = new List<string>() {
				Localization.LocStr("ticket.description", Localization.Section.Templates),
				Localization.LocStr("ticket.email", Localization.Section.Templates),
				Localization.LocStr("ticket.name", Localization.Section.Templates),
				Localization.LocStr("ticket.phone", Localization.Section.Templates),
				Localization.LocStr("ticket.summary", Localization.Section.Templates),
				Localization.LocStr("ticket.screenshots", Localization.Section.Templates)
			};

			labelImpact.StringValue = Localization.LocStr("ticket.impact", Localization.Section.Templates);
			selectImpact.SetLabel(Localization.LocStr("ticket.impact.0", Localization.Section.Templates), 0);
			selectImpact.SetLabel(Localization.LocStr("ticket.impact.1", Localization.Section.Templates), 1);
			selectImpact.SetLabel(Localization.LocStr("ticket.impact.2", Localization.Section.Templates), 2);
			selectImpact.SetLabel(Localization.LocStr("ticket.impact.3", Localization.Section.Templates), 3);
			labelUrgency.StringValue = Localization.LocStr("ticket.urgency", Localization.Section.Templates);
			selectUrgency.SetLabel(Localization.LocStr("ticket.urgency.0", Localization.Section.Templates), 0);
			selectUrgency.SetLabel(Localization.LocStr("ticket.urgency.1", Localization.Section.Templates), 1);
			selectUrgency.SetLabel(Localization.LocStr("ticket.urgency.2", Localization.Section.Templates), 2);
			labelScreenshots.StringValue = Localization.LocStr("ticket.screenshots", Localization.Section.Templates);
			btnChooseFile.Title = Localization.LocStr("ticket.choose.file", Localization.Section.Templates);
			btnSubmit.Title = Localization.LocStr("ticket.button.submit", Localization.Section.Templates);
			labelMax3Files.StringValue = Localization.LocStr("ticket.max.file.size", Localization.Section.Templates);
			Title = Localization.LocStr("ticket.window.title", Localization.Section.Templates);


			// An entry is true only when the option reads mandatory; when the branding or the
			// option is missing, description and name fall back to required, email, phone and
			// screenshots to optional, and summary is always required.
			var labelRequiredStates = new List<bool>
			{
				branding?.TicketDescriptionOptions?.ToLowerInvariant()?.Equals(OptionsMandatory, StringComparison.OrdinalIgnoreCase) ?? true, // TicketDescriptionOptions default is mandatory according to dd
				branding?.TicketEmailOptions?.ToLowerInvariant()?.Equals(OptionsMandatory, StringComparison.OrdinalIgnoreCase) ?? false, // TicketEmailOptions default is hide according to dd
				branding?.TicketNameOptions?.ToLowerInvariant()?.Equals(OptionsMandatory, StringComparison.OrdinalIgnoreCase) ?? true, // TicketNameOptions default is mandatory according to dd
				branding?.TicketPhoneOptions?.ToLowerInvariant()?.Equals(OptionsMandatory, StringComparison.OrdinalIgnoreCase) ?? false, 
				true,
				branding?.TicketScreenshotOptions?.ToLowerInvariant()?.Equals(OptionsMandatory, StringComparison.OrdinalIgnoreCase) ?? false
			};

			// Required fields get "*", the others " (optional)" with the localized word in the
			// parentheses.
			var labelNameSuffixes = labelRequiredStates.Select(b => b ? "*" : " (" + Localization.LocStr("ticket.optional", Localization.Section.Templates) + ")").ToList();



			for (int i = 0; i < labels.Count; i++)
			{
				var completeLabelText = new NSMutableAttributedString(labelNames[i] + labelNameSuffixes[i]);
				var color = labelRequiredStates[i] ? NSColor.Red : NSColor.Gray;

				var dictionary = new NSMutableDictionary();
				dictionary.Add(NSStringAttributeKey.ForegroundColor, color);

				// Only the suffix is colored: for "Name" plus "*" the range starts at 4 and is 1
				// long, so the asterisk turns red and the name keeps its default color.
				completeLabelText.AddAttributes(dictionary, new NSRange(labelNames[i].Count(), labelNameSuffixes[i].Count()));

				labels[i].AttributedStringValue = completeLabelText;
			}

			var backgroundColor = "518BC9";
			if (branding.TicketSubmitButtonColor != null) backgroundColor = branding.TicketSubmitButtonColor;

			// The color must be six hex digits, two per channel; "FF8000" gives 255, 128, 0. A
			// shorter or non-hex value throws, the exception is swallowed and the button keeps its
			// default look.
			try
			{
				var red = Convert.ToInt32(backgroundColor.Substring(0, 2), 16);
				var green = Convert.ToInt32(backgroundColor.Substring(2, 2), 16);
				var blue = Convert.ToInt32(backgroundColor.Substring(4, 2), 16);

				btnSubmit.Cell.BackgroundColor = NSColor.FromRgb(red, green, blue);
				btnSubmit.Cell.Bordered = false;
			}
			catch (Exception) { }

			var submitButtonTextColor = "FFFFFF";
			if (branding.TicketSubmitButtonTextColor != null) submitButtonTextColor = branding.TicketSubmitButtonTextColor;

			try
			{
				var red = Convert.ToInt32(submitButtonTextColor.Substring(0, 2), 16);
				var green = Convert.ToInt32(submitButtonTextColor.Substring(2, 2), 16);
				var blue = Convert.ToInt32(submitButtonTextColor.Substring(4, 2), 16);

				// The title is rebuilt as an attributed string so that the text color and centered
				// alignment apply across its whole length.
				var coloredTitle = new NSMutableAttributedString(btnSubmit.Title);
				var range = new NSRange(0, coloredTitle.Length);
				coloredTitle.AddAttribute(NSStringAttributeKey.ForegroundColor, NSColor.FromRgb(red, green, blue), range);
				var style = new NSMutableParagraphStyle();
				style.Alignment = NSTextAlignment.Center;
				coloredTitle.AddAttribute(NSStringAttributeKey.ParagraphStyle, style, range);

				btnSubmit.AttributedTitle = coloredTitle;
			}
			catch (Exception) { }

			boxSummary.Hidden = false;//TicketSummaryOptions, this will always be shown to the end user, unlike Description, required for tickets.
			// A section is hidden only when its option reads hide; a missing option leaves it
			// visible.
			boxDetails.Hidden = branding?.TicketDescriptionOptions?.ToLowerInvariant().Equals(OptionsHide, StringComparison.OrdinalIgnoreCase) ?? false;
			boxUrgency.Hidden = branding?.TicketUrgencyOptions?.ToLowerInvariant().Equals(OptionsHide, StringComparison.OrdinalIgnoreCase) ?? false;
			boxImpact.Hidden = branding?.TicketImpactOptions?.ToLowerInvariant().Equals(OptionsHide, StringComparison.OrdinalIgnoreCase) ?? false;
			boxName.Hidden = branding?.TicketNameOptions?.ToLowerInvariant().Equals(OptionsHide, StringComparison.OrdinalIgnoreCase) ?? false;
			boxEmail.Hidden = branding?.TicketEmailOptions?.ToLowerInvariant().Equals(OptionsHide, StringComparison.OrdinalIgnoreCase) ?? false;
			boxPhoneNumber.Hidden = branding?.TicketPhoneOptions?.ToLowerInvariant().Equals(OptionsHide, StringComparison.OrdinalIgnoreCase) ?? false;
			boxScreenshots.Hidden = branding?.TicketScreenshotOptions?.ToLowerInvariant().Equals(OptionsHide, StringComparison.OrdinalIgnoreCase) ?? false;

			// Stacking starts 50 points above the bottom edge, and sections touch because the
			// spacing is zero.
			var offset = 50;
			var offsetWidth = 20;
			var groupboxSpacing = 0;

			//Iterate through the UI elements in a reverse order so that it stacks correctly (because it stacks from the bottom up)
			var uiElements = new List<NSBox>() { boxScreenshots, boxPhoneNumber, boxEmail, boxName, boxImpact, boxUrgency, boxDetails, boxSummary };
			// Hidden boxes are skipped, so they take no space. For example, with only screenshots
			// (50 high), summary (60) and details (100) visible, their origins land at 50, 100 and
			// 160, and offset ends at 260.
			foreach (var uiElement in uiElements)
			{
				if (uiElement.Hidden == true) continue;
				offset += groupboxSpacing;
				var origin = new CGPoint(offsetWidth, offset);
				uiElement.SetFrameOrigin(origin);

				offset += (int)uiElement.Frame.Height;
			}

			offset += groupboxSpacing;
			var imageOrigin = new CGPoint(offsetWidth, offset);
			// The logo sits right above the top section; in the example it lands at 260, and with
			// an 80-point logo offset becomes 260 + 20 + 80 = 360.
			imgFormLogo.SetFrameOrigin(imageOrigin);

			offset += 20; //Additional spacing before the form logo.
			offset = offset + (int)imgFormLogo.Frame.Height; //We need to add the height the form logo to the offset because we need the submit button on another row
			// Difference between the current window height and the content height; in the example
			// a 500-point window gives 140, which moves every visible element up by that amount.
			var heightOffset = Frame.Height - offset;

			//Shift the componenet by the correct offset
			foreach (var uiElement in uiElements)
			{
				if (uiElement.Hidden == true) continue;
				var origin = new CGPoint(offsetWidth, uiElement.Frame.Y + heightOffset);
				uiElement.SetFrameOrigin(origin);
			}

			// The submit button is never placed by the stacking pass, so only this shift moves it;
			// it sits 5 points left of the sections.
			btnSubmit.SetFrameOrigin(new CGPoint(offsetWidth - 5, btnSubmit.Frame.Y + heightOffset));
			imgFormLogo.SetFrameOrigin(new CGPoint(offsetWidth, imgFormLogo.Frame.Y + heightOffset));

			// Resize window to fit content. Note that we do this after shifting the contents to align sections, above, so offset will be the offset to our bottom edge
			SetFrame(new CGRect(Frame.X, Frame.Y, Frame.Width, offset), true);
		}

		/// <summary>
		/// Tolerates null so callers can pass a button's image whether or not one was set.
		/// </summary>
		private void DisposeImage(NSImage image)
		{
			if (image == null) return;
			image.Dispose();
		}

		/// <summary>
		/// Replaces a thumbnail button's image with a scaled copy of the screenshot at imageIndex,
		/// disposing the previous image first.
		/// </summary>
		private void SetImageOnButton(NSButton button, int imageIndex)
		{
			using (new NSAutoreleasePool()) //ARC is required
			{
				if (button?.Image != null)
				{
					var oldImage = button.Image;
					button.Image = null;
					DisposeImage(oldImage);
				}

				// Loads the full file from disk; a missing or unreadable file throws here.
				var systemImage = System.Drawing.Image.FromFile(imagePaths[imageIndex]);
				var imageScale = 1;
				//Twice the size of the thumbnail buttons on the form
				while (systemImage.Width / imageScale > 256 && systemImage.Height / imageScale > 256)
				{
					imageScale *= 2;
				}

				var image = systemImage.ImageToNSImage((systemImage.Width / imageScale), (systemImage.Height / imageScale));
				systemImage.Dispose();
				image.CacheMode = NSImageCacheMode.Never;
				button.Image = image;
			}
			GC.Collect();
		}

		/// <summary>
		/// Shows one thumbnail group per stored path, up to three, and hides the rest; choosing a
		/// file is disabled once three are present.
		/// </summary>
		private void SetImagesAndControls()
		{
			using (new NSAutoreleasePool()) // ARC is required
			{
				btnChooseFile.Enabled = true;
				if (imagePaths.Count > 0)
				{
					SetImageOnButton(btnImg1, 0);
					lblP1.StringValue = Path.GetFileName(imagePaths[0]);
					grpP1.Hidden = false;
				}
				else
				{
					grpP1.Hidden = true;
				}

				if (imagePaths.Count > 1)
				{
					SetImageOnButton(btnImg2, 1);
					lblP2.StringValue = Path.GetFileName(imagePaths[1]);
					grpP2.Hidden = false;
				}
				else
				{
					grpP2.Hidden = true;
				}

				if (imagePaths.Count > 2)
				{
					SetImageOnButton(btnImg3, 2);
					lblP3.StringValue = Path.GetFileName(imagePaths[2]);
					btnChooseFile.Enabled = false;
					grpP3.Hidden = false;
				}
				else
				{
					grpP3.Hidden = true;
				}

				// The box is 50 points high with no screenshots and 170 with any; the layout pass
				// reads this height, so it must run after this method.
				if (imagePaths.Count == 0)
				{
					boxScreenshots.SetFrameSize(new CGSize(boxScreenshots.Frame.Width, 50));
				}
				else
				{
					boxScreenshots.SetFrameSize(new CGSize(boxScreenshots.Frame.Width, 170));
				}
			}
		}

		/// <summary>
		/// Stores the contact fields under the keys that LoadTicketDetails reads, so the next form
		/// opens prefilled.
		/// </summary>
		private void SaveTicketDetails()
		{
			var preferences = NSUserDefaults.StandardUserDefaults;
			preferences.SetString(textEmail.StringValue, "TicketEmail");
			preferences.SetString(textName.StringValue, "TicketName");
			preferences.SetString(textPhoneNumber.StringValue, "TicketPhoneNumber");
		}

		private void LoadTicketDetails()
		{
			var preferences = NSUserDefaults.StandardUserDefaults;
			if (preferences != null)
			{
				// A key that was never saved reads as null and turns into an empty field.
				textEmail.StringValue = preferences["TicketEmail"] == null ? "" : preferences["TicketEmail"].ToString();
				textName.StringValue = preferences["TicketName"] == null ? "" : preferences["TicketName"].ToString();
				textPhoneNumber.StringValue = preferences["TicketPhoneNumber"] == null ? "" : preferences["TicketPhoneNumber"].ToString();
			}
		}

		/// <summary>
		/// Drops the path at index, and its entry in filesToDelete if there is one, then rebuilds
		/// thumbnails and layout so later screenshots shift down one slot.
		/// </summary>
		private void RemoveImageItemAndReconfigure(int index)
		{
			if (filesToDelete.Contains(imagePaths[index]))
			{
				filesToDelete.Remove(imagePaths[index]);
			}
			imagePaths.RemoveAt(index);
			SetImagesAndControls();
			SetRequiredStatusAndVisibilityOfLabels();
		}
		
		/// <summary>
		/// Matches by exact summary text and a creation time under 15 seconds before now in UTC;
		/// returns null when no ticket fits.
		/// </summary>
		private ticketDto GetSubmittedTicket(IEnumerable<ticketDto> tickets, string summary)
		{
			return tickets.FirstOrDefault(t => t.summary == summary && (DateTime.UtcNow - t.dateCreated.ToUniversalTime()) < TimeSpan.FromSeconds(15));
		}

		// Will run on main thread
		public void ShowTicketSubmittedPopUp(TicketSubmitInProgressWindowController windowController, bool showAnimation)
		{
			// Everything runs through the main thread because the popup's window and controls are
			// touched here, while callers are background workers.
			this.InvokeOnMainThread(() =>
			{
				var sharedApp = NSApplication.SharedApplication;
				sharedApp.ActivateIgnoringOtherApps(true);
				windowController.Window.MakeKeyAndOrderFront(windowController.Window);
				windowController.ShowWindow(this);

				if (showAnimation)
				{
					// Submit ticket is still in progress
					windowController.Window.StartProgressBarAnimation();
				}
				else
				{
					// Failed while trying to submit ticket
					windowController.Window.StopProgressBarAnimation();
					// On failure the progress bar stops and the localized failure text is shown
					// with a line break inserted as its first argument.
					windowController.Window.Content = String.Format(Localization.LocStr("ticket.submit.fail", Localization.Section.Templates), System.Environment.NewLine);
				}
			});
		}

		/// <summary>
		/// Adds a screenshot from outside the form; beyond three entries the extra paths are stored
		/// but not shown.
		/// </summary>
		public void AddScreenshot(string path)
		{
			filesToDelete.Add(path);
			imagePaths.Add(path);
			SetImagesAndControls();
			SetRequiredStatusAndVisibilityOfLabels();
		}

		public void SetGuiService(GuiService service)
		{
			guiService = service;
		}

		/// <summary>
		/// Returns false if any required text field is empty or only whitespace, painting those red
		/// and all checked fields white first. A field is checked only when its option reads
		/// mandatory, so with no branding only the summary is checked.
		/// </summary>
		private bool CheckRequiredFields()
		{
			var requiredFieldsEnabled = new Dictionary<NSTextField, bool>();
			requiredFieldsEnabled.Add(textDescription, branding?.TicketDescriptionOptions?.ToLowerInvariant()?.Equals(OptionsMandatory, StringComparison.OrdinalIgnoreCase) ?? false);
			requiredFieldsEnabled.Add(textEmail, branding?.TicketEmailOptions?.ToLowerInvariant()?.Equals(OptionsMandatory, StringComparison.OrdinalIgnoreCase) ?? false);
			requiredFieldsEnabled.Add(textName, branding?.TicketNameOptions?.ToLowerInvariant()?.Equals(OptionsMandatory, StringComparison.OrdinalIgnoreCase) ?? false);
			requiredFieldsEnabled.Add(textPhoneNumber, branding?.TicketPhoneOptions?.ToLowerInvariant()?.Equals(OptionsMandatory, StringComparison.OrdinalIgnoreCase) ?? false);
			requiredFieldsEnabled.Add(textSummary, true);

			var ok = true;

			foreach (var pair in requiredFieldsEnabled)
			{
				// Reset colors first
				this.InvokeOnMainThread(() =>
				{
					pair.Key.BackgroundColor = NSColor.White;
					pair.Key.Display();
				});

				if (pair.Value && string.IsNullOrWhiteSpace(pair.Key.StringValue))
				{
					// Highlight red if empty
					this.InvokeOnMainThread(() =>
					{
						pair.Key.BackgroundColor = NSColor.Red;
						pair.Key.Display();
					});

					ok = false;
				}
			}

			return ok;
		}

		/// <summary>
		/// Given the urgency, impact, name, email and phone add these fields to the beginning of the description and return the new description. Seperates each field by a new line
		/// </summary>
		/// <returns>Returns a description that merges the additional fields into the details</returns>
		private string AddAdditionalFieldsToDescription(string description, string urgency, string impact, string name, string email, string phone)
		{
			// Output is five "Label: value" lines for name, email, phone, urgency and impact, a
			// blank line, then the user's description, for example "Name: Ann" on the first line.
			StringBuilder addedDescription = new StringBuilder();
			addedDescription.AppendLine(string.Format("{0}: {1}", Localization.LocStr("ticket.name", Localization.Section.Templates), name));
			addedDescription.AppendLine(string.Format("{0}: {1}", Localization.LocStr("ticket.email", Localization.Section.Templates), email));
			addedDescription.AppendLine(string.Format("{0}: {1}", Localization.LocStr("ticket.phone", Localization.Section.Templates), phone));
			addedDescription.AppendLine(string.Format("{0}: {1}", Localization.LocStr("ticket.urgency", Localization.Section.Templates), urgency));
			addedDescription.AppendLine(string.Format("{0}: {1}", Localization.LocStr("ticket.impact", Localization.Section.Templates), impact));
			addedDescription.AppendLine();
			addedDescription.AppendLine(description);
			return addedDescription.ToString();
		}
		
		partial void btnChooseFileAction(NSButton sender)
		{
			// Allows one image file in the listed extensions, in lower or upper case; directories
			// are rejected.
			NSOpenPanel openFile = NSOpenPanel.OpenPanel;
			openFile.CanChooseFiles = true;
			openFile.AllowsOtherFileTypes = false;
			openFile.AllowsMultipleSelection = false;
			openFile.AllowedFileTypes = new string[] { "jpg", "jpeg", "jpe", "jfif", "png", "JPG", "JPEG", "JPE", "JFIF", "PNG" };
			openFile.CanChooseDirectories = false;
			// A return value of 1 means the user confirmed a file; cancel falls through and only
			// refreshes the form.
			if (openFile.RunModal() == 1)
			{
				FileInfo fileInfo = new FileInfo(openFile.Filename);
				// Files over 5 MiB show an alert and return without being added.
				if (fileInfo.Length > 5242880) // 5 * 1024 * 1024 = 5242880 bytes in 5 mb
				{
					// File is too big
					NSAlert messageBox = new NSAlert();
					if (UIBrandManager.Current?.PrimaryLogo != null || UIBrandManager.Current.PrimaryIcon != null)
					{
						// The primary logo is preferred for the alert icon; the primary icon is
						// used only when no logo is set.
						messageBox.Icon = UIBrandManager.Current?.PrimaryLogo != null ? UIBrandManager.Current?.PrimaryLogo.ImageToNSImage(176, 176) : UIBrandManager.Current?.PrimaryIcon.IconToNSImage(176, 176);
					}
					messageBox.AddButton(Localization.LocStr("generic.close", Localization.Section.Templates));
					messageBox.MessageText = String.Format(Localization.LocStr("ticket.max.file.size.exceeded", Localization.Section.Templates));
					messageBox.RunModal();

					return;
				}

				imagePaths.Add(openFile.Filename);
			}
			SetImagesAndControls();
			SetRequiredStatusAndVisibilityOfLabels();
		}
		
		/// <summary>
		/// Opens the screenshot with the system's default handler for its file type.
		/// </summary>
		partial void btnImg1Action(NSObject sender)
		{
			Process.Start(imagePaths[0]);
		}
		
		partial void btnImg2Action(NSObject sender)
		{
			Process.Start(imagePaths[1]);
		}
		
		partial void btnImg3Action(NSObject sender)
		{
			Process.Start(imagePaths[2]);
		}
		
		partial void btnP1Action(NSButton sender)
		{
			RemoveImageItemAndReconfigure(0);
		}
		
		partial void btnP2Action(NSButton sender)
		{
			RemoveImageItemAndReconfigure(1);
		}
		
		partial void btnP3Action(NSButton sender)
		{
			RemoveImageItemAndReconfigure(2);
		}

		/// <summary>
		/// Validates, saves contact details, reads every control value on the main thread, and then
		/// starts a background worker; the form closes right after the worker starts, while the
		/// progress window carries on.
		/// </summary>
		partial void btnSubmitAct(NSObject sender)
		{
			if (CheckRequiredFields() == false) { return; }

			// Save email, name, and phone number to preferences for this user here
			SaveTicketDetails();

			// The selected segment index picks the localized text, for example segment 2 gives the
			// text for "ticket.urgency.2", the same key used to title that segment.
			string urgency = Localization.LocStr("ticket.urgency." + selectUrgency.SelectedSegment, Localization.Section.Templates);
			string impact = Localization.LocStr("ticket.impact." + selectImpact.SelectedSegment, Localization.Section.Templates);
			string description = textDescription.StringValue;
			string name = textName.StringValue;
			string email = textEmail.StringValue;
			string phone = textPhoneNumber.StringValue;
			string summary = textSummary.StringValue;

			// Show popup to indicate request is being processed
			var windowController = new TicketSubmitInProgressWindowController();
			using (var bw = new BackgroundWorker())
			{
				// Runs off the main thread; it reads only the captured strings and imagePaths, not
				// the form controls.
				bw.DoWork += (s, d) =>
				{
					try
					{

						// Send the request
						byte[] image0Bytes = new byte[0];
						// Missing slots are sent as empty arrays with empty names, so the service
						// always receives three image arguments.
						byte[] image1Bytes = new byte[0];
						byte[] image2Bytes = new byte[0];
						string image0Name = string.Empty;
						string image1Name = string.Empty;
						string image2Name = string.Empty;

						if (imagePaths.Count > 0)
						{
							image0Bytes = File.ReadAllBytes(imagePaths[0]);
							image0Name = Path.GetFileName(imagePaths[0]);
						}
						if (imagePaths.Count > 1)
						{
							image1Bytes = File.ReadAllBytes(imagePaths[1]);
							image1Name = Path.GetFileName(imagePaths[1]);
						}
						if (imagePaths.Count > 2)
						{
							image2Bytes = File.ReadAllBytes(imagePaths[2]);
							image2Name = Path.GetFileName(imagePaths[2]);
						}

						String addedDescriptionFields = AddAdditionalFieldsToDescription(description, urgency, impact, name, email, phone);
						// Building the ticket happens here, but sending it is left to the inner
						// worker, so this worker can show the progress popup without waiting.
						SupportRequest.TicketInfo ticket = guiService.CreatePsaTicket(summary, addedDescriptionFields, urgency, impact, name, email, phone, image0Bytes, image1Bytes, image2Bytes, image0Name, image1Name, image2Name);

						// Send the ticket and check if it went to the API
						using (var bwSendTicket = new BackgroundWorker())
						{
							// Sends the ticket and then polls the device's ticket list; a.Result
							// carries the text the completion handler shows.
							bwSendTicket.DoWork += (o, a) =>
							{
								// First we send the ticket
								try
								{
									guiService.SendPsaTicket(ticket);
								}
								catch (Exception exc)
								{
									guiService.Log(RemoteLogLevel.Error, exc, exc.Message);
									// A send failure is logged and reported, and polling is
									// skipped.
									a.Result = String.Format(Localization.LocStr("ticket.submit.fail", Localization.Section.Templates), System.Environment.NewLine);
									return;
								}

								// Then check the ticket, we allow for a few attempts because it may not have gone to the API yet
								int retryCount = 3;
								int trySleepMs = 1000;
								IEnumerable<ticketDto> responseTickets = null;
								for (int i = 0; i < retryCount; ++i)
								{
									// Wait before trying
									trySleepMs *= 2;
									Thread.Sleep(trySleepMs);

									// Fetch tickets to see if our submitted ticket is in the list
									try
									{
										responseTickets = guiService.FetchTicketsForDevice(guiService.DeviceUid);
									}
									catch (Exception) { }

									// A failed fetch leaves responseTickets null or unmatched,
									// which counts as not found and moves on to the next attempt.
									if (responseTickets != null && GetSubmittedTicket(responseTickets, ticket.Summary) != null)
									{
										// We found the ticket
										break;
									}
									else
									{
										// Ticket not found
										responseTickets = null;
									}
								}

								// Check if the ticket went to the API or not
								if (responseTickets != null && responseTickets.Any())
								{
									// The match is run again, and the 15-second window is checked
									// against the current time once more.
									var submittedTicket = GetSubmittedTicket(responseTickets, ticket.Summary);
									if (submittedTicket != null)
									{
										// Found our ticket in the API
										a.Result = String.Format(Localization.LocStr("ticket.submit.confirmation", Localization.Section.Templates), System.Environment.NewLine, submittedTicket.number);
									}
									else
									{
										// No ticket found, this presumably was a duplicate request and the response returned an old ticket
										var existingTicket = responseTickets.First();
										a.Result = String.Format(Localization.LocStr("ticket.duplicate.confirmation", Localization.Section.Templates), System.Environment.NewLine, existingTicket.number);
									}
								}
								else
								{
									// Ticket not found in api
									a.Result = String.Format(Localization.LocStr("ticket.submit.pending", Localization.Section.Templates), System.Environment.NewLine);
								}
							};

							bwSendTicket.RunWorkerCompleted += (o, a) =>
							{
								this.InvokeOnMainThread(() =>
								{
									// Result is always set to a string on every path of the inner
									// worker, so this cast receives a message to show.
									windowController.Window.Content = (string)a.Result;
									windowController.Window.StopProgressBarAnimation();
								});
							};

							bwSendTicket.RunWorkerAsync();
						}

						// Shows the popup with its progress bar running; the inner worker sleeps
						// at least 2 seconds before it reports, so this normally comes first.
						ShowTicketSubmittedPopUp(windowController, true);
					}
					catch (Exception exc)
					{
						guiService.Log(RemoteLogLevel.Error, exc, exc.Message);
						// Reading an image or building the ticket failed, so the popup opens with
						// the failure text and no animation.
						ShowTicketSubmittedPopUp(windowController, false);
					}
				};
				bw.RunWorkerAsync();
			}
			Close();
		}
		
		partial void imageP1Action(NSObject sender)
		{
			Process.Start(imagePaths[0]);
		}
	}
}
