// WARNING
//
// This file has been generated automatically by Xamarin Studio to store outlets and
// actions made in the UI designer. If it is removed, they will be lost.
// Manual changes to this file may not be handled correctly.
//
using AppKit;
using Foundation;
using System;
using System.CodeDom.Compiler;

namespace Tray_Mac
{
	[Register ("SupportRequestWindow")]
	partial class SupportRequestWindow
	{
		[Outlet]
		AppKit.NSBox boxDetails { get; set; }

		[Outlet]
		AppKit.NSBox boxEmail { get; set; }

		[Outlet]
		AppKit.NSBox boxImpact { get; set; }

		[Outlet]
		AppKit.NSBox boxName { get; set; }

		[Outlet]
		AppKit.NSBox boxPhoneNumber { get; set; }

		[Outlet]
		AppKit.NSBox boxScreenshots { get; set; }

		[Outlet]
		AppKit.NSBox boxSummary { get; set; }

		[Outlet]
		AppKit.NSBox boxUrgency { get; set; }

		[Outlet]
		AppKit.NSButton btnChooseFile { get; set; }

		[Outlet]
		AppKit.NSButton btnImg1 { get; set; }

		[Outlet]
		AppKit.NSButton btnImg2 { get; set; }

		[Outlet]
		AppKit.NSButton btnImg3 { get; set; }

		[Outlet]
		AppKit.NSButton btnP1 { get; set; }

		[Outlet]
		AppKit.NSButton btnP2 { get; set; }

		[Outlet]
		AppKit.NSButton btnP3 { get; set; }

		[Outlet]
		AppKit.NSButton btnSubmit { get; set; }

		[Outlet]
		AppKit.NSBox grpP1 { get; set; }

		[Outlet]
		AppKit.NSBox grpP2 { get; set; }

		[Outlet]
		AppKit.NSBox grpP3 { get; set; }

		[Outlet]
		AppKit.NSImageView imageFormLogo { get; set; }

		[Outlet]
		AppKit.NSImageView imgFormLogo { get; set; }

		[Outlet]
		AppKit.NSImageView imgP2 { get; set; }

		[Outlet]
		AppKit.NSImageView imgP3 { get; set; }

		[Outlet]
		AppKit.NSTextField labelDescription { get; set; }

		[Outlet]
		AppKit.NSTextField labelEmail { get; set; }

		[Outlet]
		AppKit.NSTextField labelImpact { get; set; }

		[Outlet]
		AppKit.NSTextField labelMax3Files { get; set; }

		[Outlet]
		AppKit.NSTextField labelName { get; set; }

		[Outlet]
		AppKit.NSTextField labelPhoneNumber { get; set; }

		[Outlet]
		AppKit.NSTextField labelScreenshots { get; set; }

		[Outlet]
		AppKit.NSTextField labelSummary { get; set; }

		[Outlet]
		AppKit.NSTextField labelUrgency { get; set; }

		[Outlet]
		AppKit.NSTextField lblP1 { get; set; }

		[Outlet]
		AppKit.NSTextField lblP2 { get; set; }

		[Outlet]
		AppKit.NSTextField lblP3 { get; set; }
		
		[Outlet]
		AppKit.NSSegmentedControl selectImpact { get; set; }

		[Outlet]
		AppKit.NSSegmentedControl selectUrgency { get; set; }
		
		[Outlet]
		AppKit.NSTextField textDescription { get; set; }
		
		[Outlet]
		AppKit.NSTextField textEmail { get; set; }
		
		[Outlet]
		AppKit.NSTextField textName { get; set; }
		
		[Outlet]
		AppKit.NSTextField textPhoneNumber { get; set; }
		
		[Outlet]
		AppKit.NSTextField textSummary { get; set; }
		
		[Action ("btnChooseFileAction:")]
		partial void btnChooseFileAction (AppKit.NSButton sender);

		[Action ("btnImg1Action:")]
		partial void btnImg1Action (Foundation.NSObject sender);

		[Action ("btnImg2Action:")]
		partial void btnImg2Action (Foundation.NSObject sender);

		[Action ("btnImg3Action:")]
		partial void btnImg3Action (Foundation.NSObject sender);

		[Action ("btnP1Action:")]
		partial void btnP1Action (AppKit.NSButton sender);

		[Action ("btnP2Action:")]
		partial void btnP2Action (AppKit.NSButton sender);

		[Action ("btnP3Action:")]
		partial void btnP3Action (AppKit.NSButton sender);
		
		[Action ("btnSubmitAct:")]
		partial void btnSubmitAct (Foundation.NSObject sender);
		
		[Action ("imageP1Action:")]
		partial void imageP1Action (Foundation.NSObject sender);
		
		void ReleaseDesignerOutlets ()
		{
			if (boxDetails != null) {
				boxDetails.Dispose ();
				boxDetails = null;
			}

			if (boxEmail != null) {
				boxEmail.Dispose ();
				boxEmail = null;
			}

			if (boxImpact != null) {
				boxImpact.Dispose ();
				boxImpact = null;
			}

			if (boxName != null) {
				boxName.Dispose ();
				boxName = null;
			}

			if (boxPhoneNumber != null) {
				boxPhoneNumber.Dispose ();
				boxPhoneNumber = null;
			}

			if (boxScreenshots != null) {
				boxScreenshots.Dispose ();
				boxScreenshots = null;
			}

			if (boxSummary != null) {
				boxSummary.Dispose ();
				boxSummary = null;
			}
			
			if (boxUrgency != null) {
				boxUrgency.Dispose ();
				boxUrgency = null;
			}
			
			if (btnChooseFile != null) {
				btnChooseFile.Dispose ();
				btnChooseFile = null;
			}

			if (btnImg1 != null) {
				btnImg1.Dispose ();
				btnImg1 = null;
			}

			if (btnImg2 != null) {
				btnImg2.Dispose ();
				btnImg2 = null;
			}

			if (btnImg3 != null) {
				btnImg3.Dispose ();
				btnImg3 = null;
			}

			if (btnP1 != null) {
				btnP1.Dispose ();
				btnP1 = null;
			}

			if (btnP2 != null) {
				btnP2.Dispose ();
				btnP2 = null;
			}

			if (btnP3 != null) {
				btnP3.Dispose ();
				btnP3 = null;
			}

			if (btnSubmit != null) {
				btnSubmit.Dispose ();
				btnSubmit = null;
			}

			if (grpP1 != null) {
				grpP1.Dispose ();
				grpP1 = null;
			}

			if (grpP2 != null) {
				grpP2.Dispose ();
				grpP2 = null;
			}

			if (grpP3 != null) {
				grpP3.Dispose ();
				grpP3 = null;
			}

			if (imageFormLogo != null) {
				imageFormLogo.Dispose ();
				imageFormLogo = null;
			}

			if (imgFormLogo != null) {
				imgFormLogo.Dispose ();
				imgFormLogo = null;
			}

			if (imgP2 != null) {
				imgP2.Dispose ();
				imgP2 = null;
			}

			if (imgP3 != null) {
				imgP3.Dispose ();
				imgP3 = null;
			}

			if (labelDescription != null) {
				labelDescription.Dispose ();
				labelDescription = null;
			}

			if (labelEmail != null) {
				labelEmail.Dispose ();
				labelEmail = null;
			}

			if (labelImpact != null) {
				labelImpact.Dispose ();
				labelImpact = null;
			}

			if (labelMax3Files != null) {
				labelMax3Files.Dispose ();
				labelMax3Files = null;
			}

			if (labelName != null) {
				labelName.Dispose ();
				labelName = null;
			}

			if (labelPhoneNumber != null) {
				labelPhoneNumber.Dispose ();
				labelPhoneNumber = null;
			}

			if (labelScreenshots != null) {
				labelScreenshots.Dispose ();
				labelScreenshots = null;
			}

			if (labelSummary != null) {
				labelSummary.Dispose ();
				labelSummary = null;
			}

			if (labelUrgency != null) {
				labelUrgency.Dispose ();
				labelUrgency = null;
			}

			if (lblP1 != null) {
				lblP1.Dispose ();
				lblP1 = null;
			}

			if (lblP2 != null) {
				lblP2.Dispose ();
				lblP2 = null;
			}

			if (lblP3 != null) {
				lblP3.Dispose ();
				lblP3 = null;
			}

			if (selectImpact != null) {
				selectImpact.Dispose ();
				selectImpact = null;
			}

			if (selectUrgency != null) {
				selectUrgency.Dispose ();
				selectUrgency = null;
			}
			
			if (textDescription != null) {
				textDescription.Dispose ();
				textDescription = null;
			}
			
			if (textEmail != null) {
				textEmail.Dispose ();
				textEmail = null;
			}
			
			if (textName != null) {
				textName.Dispose ();
				textName = null;
			}
			
			if (textPhoneNumber != null) {
				textPhoneNumber.Dispose ();
				textPhoneNumber = null;
			}
			
			if (textSummary != null) {
				textSummary.Dispose ();
				textSummary = null;
			}
		}
	}
}
