/*
 * Models a lecture search reply: message and status text, plus an array of LectureSearch entries.
 * Each entry holds lecture details as strings and also gives its creation date with slashes.
 */
using System;

namespace Dorrano.ApiResponceClasses
{
    class GetLectureSearchResponce
    {
        public string message { get; set; }
        public string status { get; set; }
        public LectureSearch[] data { get; set; }
    }

    public class LectureSearch
    {
        public string title { get; set; }
        public string author { get; set; }
        public string category { get; set; }
        public string speciality { get; set; }
        public string ppt { get; set; }
        public string lecturePath { get; set; }
        public string creationdate { get; set; }
        /// <summary>
        /// Each read builds the value from creationdate by turning every '-' into '/', so "a-b-c"
        /// reads "a/b/c". It throws NullReferenceException when creationdate is null, and the
        /// setter leaves creationdate unchanged.
        /// </summary>
        public string up_creationdate
        {
            get
            {
                return creationdate.Replace('-', '/');
            }
            set
            {
                value = creationdate;
            }
        }
        public string sessionid { get; set; }
        public string notes { get; set; }

    }
}
