using AppKit;

using System;
using Foundation;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using AlveNix.Cag.Core.Agent;

namespace Tray_Mac
{
    public class ScreenCapturer
    { 
        public static Image GetScreenShot(bool isthumbnail)
            {
                return GetScreenShot_Command(isthumbnail);
            }
            public static Image GetScreenShot_Command(bool isthumbnail)
            {
                string tempFile=AlveNix.Cag.Core.Agent.Environment.GetTempDirFileName(true)+".png";
                Process.Start("/usr/sbin/screencapture", $"-x -t jpg \"{tempFile}\"").WaitForExit();
                var img=Image.FromFile(tempFile);
                File.Delete(tempFile);
                if(isthumbnail)
                {
                    float ratio=(float)img.Height/img.Width;
                    if(ratio>1)
                        img=img.GetThumbnailImage(img.Width*200/img.Height,200,()=>false,IntPtr.Zero);
                    else
                        img=img.GetThumbnailImage(200,img.Height*200/img.Width,()=>false,IntPtr.Zero);
                }
                return img;
            }
    }
}
