/*
 * Models a reference search reply. Its entries carry title, category, specialty, provider, file
 * name and id as strings, plus a computed Y/N flag that says whether the file name looks like an
 * image.
 */
using System;

namespace Dorrano.ApiResponceClasses
{
    class GetreferenceSearchResponce
    {
        public string message { get; set; }
        public string status { get; set; }
        public referenceSearch[] data { get; set; }
    }

    public class referenceSearch
    {
        public string title { get; set; }
        public string cateegory { get; set; }
        public string specialty { get; set; }
        public string provider { get; set; }
        public string referenceFileName { get; set; }
        /// <summary>
        /// Gives Y when referenceFileName contains "png" or "jpg" anywhere, matching case exactly:
        /// "scan.jpg" gives Y and "scan.PNG" gives N. A null name throws, and the setter discards
        /// any value assigned.
        /// </summary>
        public string is_image
        {

            get
            {
                if (referenceFileName.Contains("png") || referenceFileName.Contains("jpg"))
                {
                    return "Y";
                }
                else
                {
                    return "N";
                }
            }
            set
            {
                  
            }
        }
        public string RefID { get; set; }
        
    }
}
