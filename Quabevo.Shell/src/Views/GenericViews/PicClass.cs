/*
 * Plain settable holder pairing a WPF ImageSource with two strings, with no validation or
 * defaults.
 */
using System;
using System.Windows.Media;

namespace Quabevo.Shell.Views.GenericViews
{
    public class PicClass
    {
        public ImageSource Image { get; set; }

        public string Site { get; set; }

        public String StartUrl { get; set; }
    }
}
